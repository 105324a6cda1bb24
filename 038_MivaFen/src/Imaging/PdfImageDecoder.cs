/*
 * Converts a PDF image stream object into a PdfVisualImage. Decode reads the Width, Height,
 * BitsPerComponent, ImageMask, ColorSpace, Decode, Mask and SMask entries and runs the stream
 * through its filters. It then normalizes the samples: it infers JPEG2000 components, converts
 * DeviceN to RGB, splits off alpha, remaps through the Decode array and inverts image masks. It
 * calls itself once to decode a Mask or SMask stream. When the context asks for the next-gen
 * engine, it passes the result to ConvertForRendering, which rewrites the samples as palette, RGB
 * or RGBA rows and merges any mask into alpha. Every conversion helper reads and replaces
 * Strips[0] of the image's PdfImageStream and changes the PdfVisualImage it is given in place.
 */
using System;
using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Imaging
{
    /// <summary>
    /// Defines a set of methods for decoding PdfImageStream object to PdfVisualImage object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfImageDecoder"/> class.
        /// </summary>
        public PdfImageDecoder()
        {
        }

        /// <summary>
        /// Decodes with decompression on, no mask decoding, not as a mask and no context. Because
        /// the context is null, ConvertForRendering is never reached, so the caller gets the
        /// filtered samples after the Raw post-processing in Decode.
        /// </summary>
        internal static PdfVisualImage GeneratePlugin(PdfCosStream imageObject)
        {
            return Decode(imageObject, true, false, false, null);
        }

        /// <summary>
        /// Decodes PDF's image object and returns PdfVisualImage object.
        /// </summary>
        /// <param name="imageObject">An image object to be decoded.</param>
        /// <param name="decodeJpeg">Indicates if the given JPEG or JPEG2000 image object should be uncompressed.</param>
        /// <param name="decodeMask">Indicates if the image's mask (soft or hard) should be decoded too.</param>
        /// <param name="isMask">Indicates if the image object being decoded is a mask of another image.</param>
        /// <param name="context">The PdfImageDecoderContext object that provides the decoding context and setting to honor.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeJpeg, bool decodeMask, bool isMask, PdfImageDecoderContext context)
        {
            // Every context flag is false when context is null. BGRA output and 4-byte stride
            // alignment are honoured only together with decodeForCairo. force32BitImages is read
            // on its own but only matters inside ConvertForRendering, which also needs
            // decodeForCairo.
            bool decodeForCairo = (context != null) && context.DecodeForNextGenEngine;
            bool decodeInBgraFormat = (context != null) && context.DecodeToBgra && decodeForCairo;
            bool alignStrideTo4Bytes = (context != null) && context.AlignStrideTo4Bytes && decodeForCairo;
            bool force32BitImages = (context != null) && context.Force32BitImages;
            // A missing Width or Height reads as 0. That gives a stride of 0 and a zero-sized
            // image, which still passes the dimension check below.
            int width = imageObject.OrderStub(PdfNames.Width, 0);
            int height = imageObject.OrderStub(PdfNames.Height, 0);
            // BitsPerComponent defaults to 8 here. CanDecodeJpegDirectly reads the same key with a
            // default of 0, so a missing entry never qualifies for the direct JPEG path.
            int bitsPerComponent = imageObject.OrderStub(PdfNames.BitsPerComponent, 8);
            int colorComponentCount = 0;
            bool imageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);

            // An image mask is always treated as one 1-bit component. Because of the check below,
            // its ColorSpace entry is never read and colorSpace stays null.
            if (imageMask)
            {
                bitsPerComponent = 1;
                colorComponentCount = 1;
            }

            PdfColorSpace colorSpace = null;

            if ((imageObject[PdfNames.ColorSpace] != null) && !imageMask)
            {
                // The component count comes from the parsed colour space. With no ColorSpace and
                // no ImageMask the count stays 0, so the stride below is 0 unless the JPEG2000
                // extra count adds to it.
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
                colorComponentCount = colorSpace.ColorComponentCount;
            }

            // Computed before decoding from the declared colour space. For JPEG2000 it is computed
            // again after the colour space and component count may have been inferred from the
            // decoded data.
            double[] decodeArray = GetDecodeArray(imageObject, colorSpace, colorComponentCount, bitsPerComponent);

            // A Mask entry that is an array becomes the colour key. When Mask is a stream or
            // absent this is null, and the stream case is handled later by the decodeMask branch.
            int[] chromaKeyMask = GetChromaKeyMask(imageObject, colorComponentCount);

            PdfVisualImageFormat format = PdfVisualImageFormat.Raw;

            PdfImageStream imageStream = null;
            PdfBlockStream alphaStream = null;
            string filterString = imageObject.GetKeyValueAsString(PdfNames.Filter, "");
            // Both flags are substring tests on the Filter entry read as a string. An empty or
            // missing Filter gives "" and leaves both flags false.
            bool isJpeg = filterString.IndexOf(FileCollection.DetachQueue(27226)) != -1;
            bool isJpeg2000 = filterString.IndexOf(FileCollection.DetachQueue(27235)) != -1;
            int jpx2000OriginalColorComponentCount = 0;

            if (isJpeg2000)
            {
                // For JPEG2000 an extra component count is read with a default of 0. It widens the
                // stride, turns off noExtraComponents in DecodeStream, and later decides whether a
                // fourth byte per pixel is kept as alpha.
                jpx2000OriginalColorComponentCount = imageObject.OrderStub(FileCollection.DetachQueue(27244), 0);
            }

            // When decompression is not requested, the format records the compressed kind so that
            // the encoded bytes travel on. The Raw-only post-processing further down is then
            // skipped.
            if (!decodeJpeg)
            {
                if (isJpeg)
                {
                    format = PdfVisualImageFormat.Jpeg;
                }
                else if (isJpeg2000)
                {
                    format = PdfVisualImageFormat.Jpeg2000;
                }
            }

            // Row bytes are rounded up to whole bytes and computed in 64 bits so that a large
            // width cannot overflow before the check. Example: width 100, 3 components at 8 bpc
            // gives (2400+7)/8 = 300; width 10 at 1 bpc gives (10+7)/8 = 2.
            long longStride = ((long)width * (colorComponentCount + jpx2000OriginalColorComponentCount) * bitsPerComponent + 7) / 8;
            int stride = (int)longStride;

            // Negative sizes, and images whose total byte count reaches Int32.MaxValue, are
            // rejected. Nothing is decoded then, and the returned image carries a null ImageStream
            // with the declared width and height.
            bool dimensionsValid = (width >= 0) && (height >= 0) && (longStride >= 0) && ((longStride * height) < Int32.MaxValue);

            if (dimensionsValid && decodeForCairo)
            {
                // Rendering output may hold up to 4 bytes per pixel
                dimensionsValid = ((long)width * height * 4) < Int32.MaxValue;
            }

            // All sample decoding and post-processing is inside this branch. Mask decoding and the
            // final rendering conversion below run whether or not it was taken.
            if (dimensionsValid)
            {
                bool decodedAsRgb = false;

                // On the rendering path a plain 8-bit DCT-only image is decoded straight into
                // 3-byte RGB rows. The colour space is overridden to RGB so that the later stages
                // treat it as RGB.
                if ((context != null) && context.DecodeForRendering)
                {
                    if (CanDecodeJpegDirectly(imageObject))
                    {
                        imageStream = DecodeJpegToRgb(imageObject, width, height);
                        colorSpace = PdfRgbColorSpace.Instance;
                        decodedAsRgb = true;
                    }
                }

                if (!decodedAsRgb)
                {
                    if (isJpeg2000 && (colorSpace == null))
                    {
                        //Ignore JPEG2000's internal color space if one is not provided
                        stride = 0;
                    }

                    // DecodeStream can change width and height through the ref parameters, so the
                    // values used from here on may differ from the dictionary entries.
                    // noExtraComponents is true only when the JPEG2000 extra count is 0.
                    imageStream = DecodeStream(imageObject, stride, decodeJpeg, jpx2000OriginalColorComponentCount == 0, colorComponentCount, ref width, ref height);

                    // An empty decoded stream is treated the same as no stream, so none of the
                    // post-processing runs on it.
                    if (imageStream != null && imageStream.Length == 0)
                    {
                        imageStream = null;
                    }

                    if ((imageStream != null) && isJpeg2000)
                    {
                        // With no declared colour space, the bytes per pixel of the decoded data
                        // choose one. Example at 10x10: 100 bytes means gray, 300 means RGB, and
                        // 400 means RGB when the extra count is 1 (colour plus alpha) but CMYK
                        // otherwise. Other lengths leave colorSpace null.
                        if (colorSpace == null)
                        {
                            if (imageStream.Length == width * height)
                            {
                                colorSpace = PdfGrayColorSpace.Instance;
                                // The Decode entry is removed from the dictionary itself, so the
                                // default [0 1] ranges are used when the decode array is rebuilt
                                // below.
                                imageObject[PdfNames.Decode] = null;

                                colorComponentCount = 1;
                            }
                            else if ((imageStream.Length == width * height * 3) || ((imageStream.Length == width * height * 4) && (jpx2000OriginalColorComponentCount == 1)))
                            {
                                colorSpace = PdfRgbColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;

                                colorComponentCount = 3;
                            }
                            else if (imageStream.Length == width * height * 4)
                            {
                                colorSpace = PdfCmykColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;

                                colorComponentCount = 4;
                            }
                        }

                        // JPEG2000 samples in a DeviceN space are turned into gray or RGB here, so
                        // that later stages only see device spaces.
                        if ((colorSpace != null) && (colorSpace.Type == PdfColorSpaceType.DeviceN))
                        {
                            PdfDeviceNColorSpace ncs = colorSpace as PdfDeviceNColorSpace;

                            int jpxColorComponentCount = ncs.ColorComponentCount;
                            byte[] rgb = new byte[3];

                            double[] jpxColor = null;

                            // For a single component, a 256-entry table maps each sample to the
                            // rounded mean of its converted RGB. Example: sample 255 becomes tint
                            // 1.0, then its RGB triple, then (r+g+b)/3 + 0.5 truncated to a byte.
                            if (jpxColorComponentCount == 1)
                            {
                                byte[] colorTable = new byte[256];

                                jpxColor = new double[1];

                                for (int i = 0; i < colorTable.Length; i++)
                                {
                                    jpxColor[0] = i / 255.0;

                                    ncs.ConvertToRgb(jpxColor, 0, rgb, 0);

                                    colorTable[i] = (byte)((rgb[0] + rgb[1] + rgb[2]) / 3.0 + 0.5);
                                }

                                imageStream.Position = 0;

                                // The loop runs Length times. Each pass peeks the current byte and
                                // writes its table value, so the stream is rewritten without a
                                // second buffer.
                                for (int i = 0; i < imageStream.Length; i++)
                                {
                                    imageStream.WriteByte(colorTable[imageStream.Peek()]);
                                }

                                colorSpace = PdfGrayColorSpace.Instance;
                            }
                            else
                            {
                                // For several components, one pixel of jpxColorComponentCount
                                // bytes is read at a time, scaled to 0..1, converted, and written
                                // as 3 RGB bytes into a new stream of width*3 bytes per row. A
                                // short final read ends the loop.
                                PdfImageStream newImageStream = new PdfImageStream(width * 3, height);

                                imageStream.Position = 0;

                                jpxColor = new double[jpxColorComponentCount];

                                byte[] temp = new byte[jpxColorComponentCount];

                                int read = imageStream.Read(temp, 0, jpxColorComponentCount);

                                while (read == jpxColorComponentCount)
                                {
                                    for (int i = 0; i < jpxColorComponentCount; i++)
                                    {
                                        jpxColor[i] = temp[i] / 255.0;
                                    }

                                    ncs.ConvertToRgb(jpxColor, 0, rgb, 0);

                                    newImageStream.Write(rgb, 0, 3);

                                    read = imageStream.Read(temp, 0, jpxColorComponentCount);
                                }

                                imageStream = newImageStream;

                                colorSpace = PdfRgbColorSpace.Instance;
                            }
                        }

                        // Lab is skipped. For RGB, or ICC with an RGB alternate, a stream of
                        // exactly width*height*4 bytes carries a fourth byte for every pixel.
                        if ((colorSpace != null) && (colorSpace.Type != PdfColorSpaceType.Lab))
                        {
                            if ((colorSpace.Type == PdfColorSpaceType.IccBased) || (colorSpace.Type == PdfColorSpaceType.Rgb))
                            {
                                bool proceed = true;
                                PdfIccColorSpace iccColorSpace = colorSpace as PdfIccColorSpace;

                                if (iccColorSpace != null)
                                {
                                    proceed = (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb);
                                }

                                if (proceed)
                                {
                                    int rgbaLength = width * height * 4;

                                    if (imageStream.Length == rgbaLength)
                                    {
                                        if (decodeForCairo)
                                        {
                                            // On the rendering path the 4-byte layout is kept.
                                            // When the extra count is not 1, the first byte of
                                            // every 4-byte group in every strip is set to 255.
                                            if (jpx2000OriginalColorComponentCount != 1)
                                            {
                                                byte[][] strips = imageStream.Strips;

                                                for (int i = 0; i < strips.Length; i++)
                                                {
                                                    for (int n = 0; n < strips[i].Length; n += 4)
                                                    {
                                                        strips[i][n] = 255;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Off the rendering path the stride is recomputed from
                                            // the component count, so 3 RGB bytes per pixel at 8
                                            // bpc. Each 4-byte pixel then goes 3 bytes to the new
                                            // stream and 1 byte to alphaStream. Example: a 2x2
                                            // image reads four groups from 16 bytes and writes 12
                                            // colour bytes and 4 alpha bytes.
                                            stride = (width * colorComponentCount * bitsPerComponent + 7) / 8;

                                            PdfImageStream imageStreamNoAlpha = new PdfImageStream(stride, height);

                                            alphaStream = new PdfBlockStream();

                                            byte[] data = new byte[4];

                                            for (int i = 0; i < rgbaLength; i += 4)
                                            {
                                                int read = imageStream.Read(data, 0, 4);

                                                imageStreamNoAlpha.Write(data, 0, 3);

                                                alphaStream.WriteByte(data[3]);
                                            }


                                            // Both streams are rewound so that later readers start
                                            // at the first sample.
                                            alphaStream.Position = 0;
                                            imageStreamNoAlpha.Position = 0;
                                            imageStream = imageStreamNoAlpha;

                                            // When the extra count is 1, the split alpha is kept.
                                            // Further down it becomes an 8-bit gray Mask image
                                            // that replaces any Mask or SMask.
                                            if (jpx2000OriginalColorComponentCount != 1)
                                            {
                                                // We have alpha but it's ignored
                                                alphaStream = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Rebuilt because the colour space or component count may have changed,
                        // and because the Decode entry may have just been cleared.
                        decodeArray = GetDecodeArray(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
                    }

                    // The sample edits below run only for decompressed data. Jpeg and Jpeg2000
                    // pass-through images keep their encoded bytes unchanged.
                    if ((format == PdfVisualImageFormat.Raw) && (imageStream != null))
                    {
                        // A stream without strips is copied into a stripped PdfImageStream of
                        // height rows of stride bytes, because the later steps index Strips
                        // directly. If fewer bytes are read, the rest of temp stays zero.
                        if (imageStream.Strips == null)
                        {
                            PdfImageStream newImageStream = new PdfImageStream(stride, height);
                            byte[] temp = new byte[height * stride];

                            int read = imageStream.Read(temp, 0, temp.Length);

                            newImageStream.Write(temp, 0, temp.Length);
                            imageStream = newImageStream;
                            imageStream.Position = 0;
                        }

                        // Handle malformed images
                        if (imageStream.Length == height * stride * 3 && colorSpace != null)
                        {
                            // A gray image whose data is three times the expected size is reduced
                            // to one byte per three by a truncating average. Example: 30, 60 and
                            // 91 give 181/3 = 60.
                            if (colorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                imageStream.Position = 0;
                                PdfImageStream newImageStream = new PdfImageStream(stride, height);

                                byte[] temp = new byte[3];

                                while (imageStream.Read(temp, 0, temp.Length) == temp.Length)
                                {
                                    newImageStream.WriteByte((byte)((temp[0] + temp[1] + temp[2]) / 3));
                                }

                                imageStream = newImageStream;

                                imageStream.Position = 0;
                            }
                        }

                        // Invert image mask
                        if (imageMask)
                        {
                            // Every byte in every strip is complemented, so each 1-bit sample
                            // flips, and so do any padding bits at the end of a row.
                            for (int i = 0; i < imageStream.Strips.Length; i++)
                            {
                                for (int j = 0; j < imageStream.Strips[i].Length; j++)
                                {
                                    imageStream.Strips[i][j] = (byte)~imageStream.Strips[i][j];
                                }
                            }
                        }

                        if ((colorSpace != null) && (colorSpace.Type == PdfColorSpaceType.Indexed))
                        {
                            // Indexed samples are remapped against the index range, which is 2^bpc
                            // - 1. Example: 8 bpc gives 255 and 1 bpc gives 1.
                            ApplyIndexedDecode(imageStream, decodeArray, (1 << bitsPerComponent) - 1);
                        }
                        else
                        {
                            // Every other space is remapped per component against the Decode
                            // ranges scaled to 0..255.
                            ApplyDecode(imageStream, decodeArray, colorComponentCount);
                        }
                    }
                }
            }

            // The result is built even when the dimensions were rejected or nothing decoded. In
            // that case ImageStream is null while Width and Height still hold the values read
            // above.
            PdfVisualImage image = new PdfVisualImage();

            image.CosStream = imageObject;
            image.ImageFormat = format;
            image.ImageStream = imageStream;
            image.BitsPerComponent = bitsPerComponent;
            image.ColorSpace = colorSpace;
            image.Width = width;
            image.Height = height;
            image.IsImageMask = imageMask;
            image.ChromaKeyMask = chromaKeyMask;

            if (decodeMask)
            {
                // A Mask stream takes precedence over SMask. A Mask array, the colour key, is not
                // a PdfCosStream, so that case falls through to SMask.
                PdfCosStream mask = imageObject[PdfNames.Mask] as PdfCosStream;

                if (mask == null)
                {
                    mask = imageObject[PdfNames.SMask] as PdfCosStream;
                }

                if (mask != null)
                {
                    // The context is shared with the recursive call, so stride alignment is
                    // switched off for the mask and set back to the caller's value afterwards.
                    if (alignStrideTo4Bytes && (context != null))
                    {
                        context.AlignStrideTo4Bytes = false;
                    }

                    // The recursion decompresses the mask's samples, never follows a mask of the
                    // mask, and passes isMask true so that ConvertForRendering is not run on the
                    // mask on its own.
                    image.Mask = Decode(mask, true, false, true, context);

                    if (context != null)
                    {
                        context.AlignStrideTo4Bytes = alignStrideTo4Bytes;
                    }
                }
            }

            if (alphaStream != null)
            {
                // The alpha split from a 4-byte JPEG2000 stream becomes an 8-bit gray mask of the
                // same size. It replaces any Mask or SMask decoded just above.
                PdfVisualImage imageAlpha = new PdfVisualImage();

                imageAlpha.CosStream = imageObject;
                imageAlpha.ImageStream = alphaStream;
                imageAlpha.BitsPerComponent = 8;
                imageAlpha.ColorSpace = PdfGrayColorSpace.Instance;
                imageAlpha.Width = width;
                imageAlpha.Height = height;
                image.Mask = imageAlpha;
            }

            if (decodeForCairo && !isMask)
            {
                // context is non-null here because decodeForCairo requires it. Masks are skipped
                // because ConvertForRendering folds them into the parent. The conversion returns
                // null for unsupported space and depth combinations, so Decode can return null.
                image = ConvertForRendering(image, decodeInBgraFormat, context.DecodeForNextGenNativeEngine, alignStrideTo4Bytes, force32BitImages);
            }

            return image;
        }

        /// <summary>
        /// Decodes the object's stream through its filter chain into a PdfImageStream. It works on
        /// a clone, so the object's own stream moves only as the CleanServer handling below
        /// decides.
        /// </summary>
        static PdfImageStream DecodeStream(PdfCosStream imageObject, int stride, bool decodeJpeg, bool noExtraComponents, int colorComponentCount, ref int width, ref int height)
        {
            PdfStream stream = imageObject.InternalStream.Clone();

            // Without CleanServer the clone starts at the beginning of the data. With CleanServer
            // it is placed, after Filter.GeneratePlugin has run, at the position the object's
            // stream currently holds.
            if (!imageObject.CleanServer)
            {
                stream.Position = 0;
            }

            PdfCosArray filters = new PdfCosArray();
            PdfCosArray parameters = new PdfCosArray();

            // Fills the filter and parameter arrays from the image object. This has to happen
            // before ExtractWindow, which receives both arrays.
            Filter.GeneratePlugin(imageObject, filters, parameters);

            if (imageObject.CleanServer)
            {
                stream.Position = imageObject.InternalStream.Position;
            }

            PdfImageStream image = Filter.ExtractWindow(stream, filters, parameters, decodeJpeg, imageObject.CleanServer, noExtraComponents, colorComponentCount, stride, ref width, ref height);

            // With CleanServer the object's stream is advanced to where decoding stopped, so the
            // next read continues after this image's data.
            if (imageObject.CleanServer)
            {
                imageObject.InternalStream.Position = stream.Position;
            }

            return image;
        }

        /// <summary>
        /// Returns 64 slots, two per component for up to 32 components, as Dmin/Dmax pairs. A
        /// Decode array is copied up to 2*componentCount values. Otherwise each pair defaults to
        /// [0, 1], or [0, 2^bpc - 1] for indexed spaces; for example indexed at 4 bpc gives [0,
        /// 15]. Unused slots stay 0.
        /// </summary>
        static double[] GetDecodeArray(PdfCosStream imageObject, PdfColorSpace colorSpace, int colorComponentCount, int bitsPerComponent)
        {
            double[] result = new double[64];

            // See page 346 section 4.8.4
            // For each i, Dmin[i] and Dmax[i] are numbers that shall fall within the range of components in colour space (for instance, from 0.0 to 1.0
            // for a DeviceRGB space). 
            PdfCosArray decode = imageObject[PdfNames.Decode] as PdfCosArray;

            if (decode != null)
            {
                double[] decodeTemp = decode.SelectDialog();

                for (int i = 0, limit = Math.Min(colorComponentCount * 2, decodeTemp.Length); i < limit; i++)
                {
                    result[i] = decodeTemp[i];
                }
            }
            else
            {
                double max = (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed) ? (1 << bitsPerComponent) - 1 : 1;

                for (int i = 0; i < colorComponentCount * 2; i++)
                {
                    result[i] = ((i & 1) == 1) ? max : 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when Mask is not an array. Otherwise the result always has 2*componentCount
        /// entries: a short array is padded with zeros and a long one is truncated. Example for
        /// RGB: [0 10 0 10 0 10].
        /// </summary>
        static int[] GetChromaKeyMask(PdfCosStream imageObject, int colorComponentCount)
        {
            int[] result = null;

            // See page 344, colour key masking
            // For indexed colour spaces, the range shall consist of one pair of integers, min and max, for each colour component, where each integer shall
            // be in the range 0 to (2bpc - 1) and shall represent a value of the index.
            PdfCosArray mask = imageObject[PdfNames.Mask] as PdfCosArray;

            if (mask != null)
            {
                int[] temp = mask.DetachConnection();

                int limit = Math.Min(temp.Length, colorComponentCount * 2);

                result = new int[colorComponentCount * 2];

                for (int i = 0; i < limit; i++)
                {
                    result[i] = temp[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Works in 8.8 fixed point. The Decode bounds are truncated to integers and multiplied by
        /// 256. With the default [0, maxValue] nothing changes.
        /// </summary>
        static void ApplyIndexedDecode(PdfImageStream imageStream, double[] decodeArray, int maxValue)
        {
            int min = ((int)decodeArray[0]) * 256;
            int max = ((int)decodeArray[1]) * 256;
            int offset = min;
            int delta = (max - min) / maxValue;

            if (min != 0 || max != maxValue * 256)
            {
                // At 1 bpc any Decode other than [0 1], for example [1 0], is handled by
                // complementing every byte, which flips every index bit.
                if (maxValue == 1)
                {
                    for (int i = 0; i < imageStream.Strips.Length; i++)
                    {
                        for (int j = 0; j < imageStream.Strips[i].Length; j++)
                        {
                            imageStream.Strips[i][j] = (byte)~imageStream.Strips[i][j];
                        }
                    }

                    return;
                }

                // map 8 bit values over the decoded range
                for (int i = 0; i < imageStream.Strips.Length; i++)
                {
                    for (int j = 0; j < imageStream.Strips[i].Length; j++)
                    {
                        // Each byte is mapped through offset + value*delta in fixed point.
                        // Example: maxValue 15 with Decode [15 0] gives min 3840 and delta -256.
                        // Byte 5 gives (1280*-256)>>8 = -1280, then (3840-1280)>>8 = 10, which is
                        // 15-5.
                        imageStream.Strips[i][j] = (byte)((offset + (((imageStream.Strips[i][j] << 8) * delta) >> 8)) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Scales each Dmin/Dmax pair to 0..255 and truncates. Pixels are rewritten only if some
        /// component differs from [0, 255]. Example: Decode [1 0] on gray gives start 255 and delta
        /// -255. Indices above 31 would not fit the fixed 32-entry arrays.
        /// </summary>
        static void ApplyDecode(PdfImageStream imageStream, double[] decodeArray, int colorComponentCount)
        {
            int[] color = new int[32];
            int[] colorDelta = new int[32];
            bool doWork = false;

            for (int i = 0; i < colorComponentCount; i++)
            {
                int min = (int)(decodeArray[i * 2] * 255);
                int max = (int)(decodeArray[i * 2 + 1] * 255);

                color[i] = min;
                colorDelta[i] = max - min;

                doWork |= (min != 0) || (max != 255);
            }

            if (doWork)
            {
                int pxColor = 0;
                // The starting position is saved because the loop runs from wherever the stream
                // currently stands to the end, cycling through the components for each pixel.
                long address = imageStream.Position;

                while (imageStream.Peek() != -1)
                {
                    for (int i = 0; i < colorComponentCount; i++)
                    {
                        pxColor = imageStream.Peek();

                        // The component start plus PackageSet.GeneratePlugin of the sample and the
                        // delta gives the new value. Values above 255 are clamped before the byte
                        // is written back.
                        pxColor = color[i] + PackageSet.GeneratePlugin(pxColor, colorDelta[i]);

                        if (pxColor > 255)
                        {
                            pxColor = 255;
                        }

                        imageStream.WriteByte((byte)pxColor);
                    }
                }

                // The stream is restored to where the remap began, so the caller sees the same
                // position as before.
                imageStream.Position = address;
            }
        }

        /// <summary>
        /// Decodes straight into rows of width*3 bytes. The object's internal stream is rewound
        /// first, so decoding always starts at the beginning of its data, whatever was read before.
        /// </summary>
        static PdfImageStream DecodeJpegToRgb(PdfCosStream imageObject, int width, int height)
        {
            PdfImageStream destinationStream = new PdfImageStream(width * 3, height);

            imageObject.InternalStream.Position = 0;

            new TreeNodeContext(imageObject) { PrintServer = false }.ChangeNode(imageObject.InternalStream, destinationStream, true, false);

            return destinationStream;
        }

        /// <summary>
        /// All four conditions must hold: BitsPerComponent is exactly 8, with a missing entry
        /// reading as 0; ColorSpace as a string equals one of two looked-up names; the filter is a
        /// single name or a one-element array equal to a looked-up name; and there is no Decode
        /// array.
        /// </summary>
        static bool CanDecodeJpegDirectly(PdfCosStream imageObject)
        {
            int bitsPerCompoent = imageObject.OrderStub(PdfNames.BitsPerComponent, 0);
            string colorSpace = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
            PdfCosArray filters = imageObject[PdfNames.Filter] as PdfCosArray;

            if (filters == null)
            {
                // A lone filter name is wrapped in a one-element array, so the length test below
                // covers both forms of the Filter entry.
                PdfCosName name = imageObject[PdfNames.Filter] as PdfCosName;

                if (name != null)
                {
                    filters = new PdfCosArray();
                    filters.Add(name);
                }
            }

            bool dctDecodeOnly = false;

            if (filters != null)
            {
                if (filters.Length == 1)
                {
                    dctDecodeOnly = (filters[0] as PdfCosName).Value == FileCollection.DetachQueue(27269);
                }
            }

            bool noDecode = imageObject[PdfNames.Decode] as PdfCosArray == null;

            return (bitsPerCompoent == 8) && ((colorSpace == FileCollection.DetachQueue(15597)) || (colorSpace == FileCollection.DetachQueue(15618))) && dctDecodeOnly && noDecode;
        }

        /// <summary>
        /// Rewrites a decoded image into the layout the rendering engine takes. It gives a palette
        /// with 4-byte entries, 3-byte RGB or 4-byte RGBA, and applies any BGRA swap and 4-byte row
        /// alignment. anyMask is true when there is a mask image or a colour key; most branches
        /// then expand to RGBA so the mask can be merged into alpha at the end.
        /// </summary>
        static PdfVisualImage ConvertForRendering(PdfVisualImage image, bool bgra, bool nativeEngine, bool alignStride, bool force32BitImages)
        {
            int[] chromaKeyMask = image.ChromaKeyMask;
            bool anyMask = (image.Mask != null) || (chromaKeyMask != null);
            byte[] indexedMask = null;
            PdfColorSpace colorSpace = image.ColorSpace;

            if (colorSpace == null)
            {
                // A null colour space, as image masks and unrecognized JPEG2000 data have, is
                // rendered as gray.
                colorSpace = PdfGrayColorSpace.Instance;
            }

            PdfColorSpaceType colorSpaceType = colorSpace.Type;

            // ICC spaces are replaced by their alternate, repeatedly, until a non-ICC space
            // remains. Only that space chooses the conversion.
            while (colorSpaceType == PdfColorSpaceType.IccBased)
            {
                colorSpace = (colorSpace as PdfIccColorSpace).AlternateColorSpace;
                colorSpaceType = colorSpace.Type;
            }

            switch (colorSpaceType)
            {
                case PdfColorSpaceType.Rgb:
                case PdfColorSpaceType.CalRgb:
                    switch (image.BitsPerComponent)
                    {
                        case 16:
                            // At 16 bpc the BGRA swap is done here only when no mask follows.
                            // ConvertRgb24ToRgba does its own swap when it is called, and swapping
                            // in both places would undo the swap.
                            image = ConvertRgb48ToRgb24(image, bgra && !anyMask, alignStride);

                            if (anyMask)
                            {
                                image = ConvertRgb24ToRgba(image, bgra);
                            }
                            break;
                        case 8:
                            // At 8 bpc the image is expanded to RGBA when masked or when 32-bit
                            // output is forced; otherwise it is only realigned when asked. The
                            // non-short-circuit | evaluates both flags, with the same result as
                            // ||.
                            if (force32BitImages | anyMask)
                            {
                                image = ConvertRgb24ToRgba(image, bgra);
                            }
                            else if (alignStride)
                            {
                                image = AlignRgb24Stride(image, bgra);
                            }

                            break;
                        case 4:
                            image = ConvertRgb12ToRgb24(image, bgra, alignStride);
                            break;
                        case 1:
                            image = ConvertRgb3ToRgb24(image, bgra, alignStride);
                            break;
                        default:
                            // Depths other than 16, 8, 4 and 1 are not converted, and
                            // ConvertForRendering then returns null.
                            image = null;
                            break;
                    }

                    break;
                case PdfColorSpaceType.Cmyk:

                    if (image.BitsPerComponent == 8)
                    {
                        // CMYK at 8 bpc becomes RGB, or RGBA when a mask follows or 32-bit output
                        // is forced.
                        image = ConvertCmykImageToRgb(image, anyMask || force32BitImages, bgra, alignStride);

                        // An 8-entry colour key is converted to RGB. Entries 0-3 and 4-7 are each
                        // converted as one CMYK colour, and the six rounded RGB bytes replace the
                        // key.
                        if ((chromaKeyMask != null) && (chromaKeyMask.Length == 8))
                        {
                            int[] newChromaKeyMask = new int[6];
                            double[] pxColor = new double[4];
                            double r = 0;
                            double g = 0;
                            double b = 0;

                            pxColor[0] = chromaKeyMask[0] / 255.0;
                            pxColor[1] = chromaKeyMask[1] / 255.0;
                            pxColor[2] = chromaKeyMask[2] / 255.0;
                            pxColor[3] = chromaKeyMask[3] / 255.0;

                            PdfColorUtility.ConvertCmykToRgb(pxColor, 0, ref r, ref g, ref b);

                            newChromaKeyMask[0] = (int)(r * 255 + 0.5);
                            newChromaKeyMask[1] = (int)(g * 255 + 0.5);
                            newChromaKeyMask[2] = (int)(b * 255 + 0.5);

                            pxColor[0] = chromaKeyMask[4] / 255.0;
                            pxColor[1] = chromaKeyMask[5] / 255.0;
                            pxColor[2] = chromaKeyMask[6] / 255.0;
                            pxColor[3] = chromaKeyMask[7] / 255.0;

                            PdfColorUtility.ConvertCmykToRgb(pxColor, 0, ref r, ref g, ref b);

                            newChromaKeyMask[3] = (int)(r * 255 + 0.5);
                            newChromaKeyMask[4] = (int)(g * 255 + 0.5);
                            newChromaKeyMask[5] = (int)(b * 255 + 0.5);

                            chromaKeyMask = newChromaKeyMask;
                        }
                    }
                    else
                    {
                        image = null;
                    }

                    break;
                case PdfColorSpaceType.Gray:
                case PdfColorSpaceType.CalGray:

                    switch (image.BitsPerComponent)
                    {
                        case 1:
                            // Two opaque palette entries, black for index 0 and white for index 1,
                            // each stored as four bytes.
                            indexedMask = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                            if (chromaKeyMask != null)
                            {
                                // Key entries above 1 are clamped so that they are valid indices.
                                // The alpha of the keyed entries is then zeroed; for example key
                                // [0 0] makes black transparent. The key is cleared afterwards so
                                // it is not applied a second time at the end.
                                if (chromaKeyMask[0] > 1)
                                {
                                    chromaKeyMask[0] = 1;
                                }

                                if (chromaKeyMask[1] > 1)
                                {
                                    chromaKeyMask[1] = 1;
                                }

                                indexedMask[chromaKeyMask[0] * 4 + 3] = 0;
                                indexedMask[chromaKeyMask[1] * 4 + 3] = 0;

                                chromaKeyMask = null;
                            }

                            if (anyMask)
                            {
                                // Only a mask image needs RGBA expansion. A colour key alone is
                                // already carried by the palette's alpha, so the image stays
                                // indexed.
                                if (image.Mask != null)
                                {
                                    image = ConvertIndexed1ToRgba(image, indexedMask);
                                }
                                else
                                {
                                    image.Palette = indexedMask;

                                    if (alignStride)
                                    {
                                        image = AlignStride(image);
                                    }
                                }
                          
                            }
                            else
                            {
                                image.Palette = indexedMask;

                                if (alignStride)
                                {
                                    image = AlignStride(image);
                                }
                            }
                            break;
                        case 2:
                            // Four evenly spaced opaque grays, 255/3 apart. This depth always uses
                            // the palette, whatever masks are present.
                            indexedMask = new byte[] {
                                0, 0, 0, 255,
                                85, 85, 85, 255,
                                170, 170, 170, 255,
                                255, 255, 255, 255
                            };

                            image.Palette = indexedMask;

                            if (alignStride)
                            {
                                image = AlignStride(image);
                            }
                            break;
                        case 4:
                            // Sixteen opaque grays in steps of 17, so nibble n maps to n*17; for
                            // example 0xF gives 255.
                            indexedMask = new byte[]{
                                0, 0, 0, 255,
                                17, 17, 17, 255,
                                34, 34, 34, 255,
                                51, 51, 51, 255,
                                68, 68, 68, 255,
                                85, 85, 85, 255,
                                102, 102, 102, 255,
                                119, 119, 119, 255,
                                136, 136, 136, 255,
                                153, 153, 153, 255, 
                                170, 170, 170, 255,
                                187, 187, 187, 255,
                                204, 204, 204, 255,
                                221, 221, 221, 255,
                                238, 238, 238, 255,
                                255, 255, 255, 255
                            };

                            if (anyMask)
                            {
                                if (image.Mask != null)
                                {
                                    image = ConvertIndexed4ToRgba(image, indexedMask);
                                }
                                else
                                {
                                    image.Palette = indexedMask;

                                    if (alignStride)
                                    {
                                        image = AlignStride(image);
                                    }
                                }
                              
                            }
                            else
                            {
                                image.Palette = indexedMask;

                                if (alignStride)
                                {
                                    image = AlignStride(image);
                                }
                            }
                            break;
                        case 8:
                        case 16:
                            if (image.BitsPerComponent == 16)
                            {
                                // 16-bit gray is first reduced to 8 bits, so both depths share the
                                // identity palette built below.
                                image = ConvertGray16ToGray8(image, alignStride);
                            }

                            // Identity palette with 256 entries of four bytes: entry i is (i, i,
                            // i, 255).
                            indexedMask = new byte[1024];

                            int offset = 0;

                            for (int i = 0; i < 256; i++)
                            {
                                offset = i * 4;

                                indexedMask[offset] = indexedMask[offset + 1] = indexedMask[offset + 2] = (byte)i;

                                indexedMask[offset + 3] = 255;
                            }

                            if (anyMask)
                            {
                                image = ConvertIndexed8ToRgba(image, indexedMask);

                                if (chromaKeyMask != null)
                                {
                                    // After RGBA expansion, the two-value gray key is widened to
                                    // six values as [k0, k0, k0, k1, k1, k1], because
                                    // ApplyChromaKeyMask reads six.
                                    chromaKeyMask = new int[] { chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[1], chromaKeyMask[1] };
                                }
                            }
                            else
                            {
                                image.Palette = indexedMask;

                                if (alignStride)
                                {
                                    image = AlignStride(image);
                                }
                            }

                            break;

                        default:
                            image = null;
                            break;
                    }

                    break;

                case PdfColorSpaceType.Indexed:
                    // hasMask records whether the document supplied a colour key. Without one, the
                    // range [256, 256] is used, which no index 0..255 falls into, so every entry
                    // stays opaque.
                    bool hasMask = chromaKeyMask != null;

                    if (chromaKeyMask == null)
                    {
                        chromaKeyMask = new int[] { 256, 256 };
                    }

                    int offsetL = 0;

                    PdfIndexedColorSpace pdfIndexedColorSpace = colorSpace as PdfIndexedColorSpace;

                    pdfIndexedColorSpace.Init();

                    byte[] colorTable = pdfIndexedColorSpace.RgbColorTable;

                    int sourceOffset = 0;
                    int componentCount = pdfIndexedColorSpace.ColorCount;

                    // The number of palette entries is limited to 256, to the declared colour
                    // count, and to the complete RGB triples present in the table. It is then
                    // multiplied by 4 to give the byte bound of the loop below.
                    componentCount = Math.Min(256, Math.Min(componentCount, colorTable.Length / 3));

                    indexedMask = new byte[1024];

                    componentCount *= 4;

                    for (int i = 0; i < componentCount; i += 4)
                    {
                        Buffer.BlockCopy(colorTable, sourceOffset, indexedMask, i, 3);

                        // Mask the values that fall within the chroma key range
                        if ((offsetL < chromaKeyMask[0]) || (offsetL > chromaKeyMask[1]))
                        {
                            indexedMask[i + 3] = 255;
                        }
                        else
                        {
                            indexedMask[i + 3] = 0;
                        }

                        sourceOffset += 3;
                        offsetL++;
                    }

                    // A mask image with no colour key expands the samples to RGBA. The palette is
                    // swapped to BGRA here because the indexed expansions copy palette bytes
                    // unchanged.
                    if (anyMask && !hasMask)
                    {
                        if (bgra)
                        {
                            int tableSize = indexedMask.Length;

                            for (int i = 0; i < tableSize; i += 4)
                            {
                                byte value = indexedMask[i];

                                indexedMask[i] = indexedMask[i + 2];
                                indexedMask[i + 2] = value;
                            }
                        }

                        switch (image.BitsPerComponent)
                        {
                            case 3: // 3 bpc not supported 
                                break;
                            case 1:
                                image = ConvertIndexed1ToRgba(image, indexedMask);
                                break;
                            case 2:
                                image = ConvertIndexed2ToRgba(image, indexedMask);
                                break;
                            case 4:
                                image = ConvertIndexed4ToRgba(image, indexedMask);
                                break;
                            case 8:
                                image = ConvertIndexed8ToRgba(image, indexedMask);
                                break;
                        }
                    }
                    else
                    {
                        // The colour key now lives in the palette alpha, so it is cleared. anyMask
                        // is set to false, which also skips the mask merge at the end.
                        image.ChromaKeyMask = null;
                        anyMask = false;
                        image.Palette = indexedMask;

                        if (alignStride)
                        {
                            image = AlignStride(image);
                        }
                    }

                    break;

                case PdfColorSpaceType.Separation:
                    PdfSeparationColorSpace separationColorSpace = colorSpace as PdfSeparationColorSpace;
                    double[] separationColor = new double[1];

                    switch (image.BitsPerComponent)
                    {
                        case 1:
                            // At 1 bpc the palette holds tints 0 and 1 converted to RGB, both
                            // opaque. At 8 bpc it holds 256 tints i/255. Other depths leave the
                            // palette null.
                            indexedMask = new byte[8];

                            separationColor[0] = 0;
                            separationColorSpace.ConvertToRgb(separationColor, 0, indexedMask, 0);
                            indexedMask[3] = 255;
                            separationColor[0] = 1;
                            separationColorSpace.ConvertToRgb(separationColor, 0, indexedMask, 4);
                            indexedMask[7] = 255;
                            break;
                        case 8:
                            indexedMask = new byte[1024];

                            for (int i = 0; i < 256; i++)
                            {
                                separationColor[0] = i / 255.0;
                                separationColorSpace.ConvertToRgb(separationColor, 0, indexedMask, i * 4);
                                indexedMask[i * 4 + 3] = 255;
                            }
                            break;
                    }

                    if (anyMask)
                    {
                        // With a mask the samples are expanded through the palette, using the
                        // 1-bit reader for 1 bpc and the 8-bit reader for every other depth.
                        image = (image.BitsPerComponent == 1) ? ConvertIndexed1ToRgba(image, indexedMask) : ConvertIndexed8ToRgba(image, indexedMask);
                    }
                    else
                    {
                        image.Palette = indexedMask;

                        if (alignStride)
                        {
                            image = AlignStride(image);
                        }
                    }

                    break;

                case PdfColorSpaceType.DeviceN:
                    PdfDeviceNColorSpace deviceNColorSpace = colorSpace as PdfDeviceNColorSpace;
                    double[] deviceNColor = new double[deviceNColorSpace.ColorComponentCount];
                    indexedMask = new byte[1024];

                    // A single-component DeviceN space is handled like Separation, through a
                    // 256-tint palette.
                    if (deviceNColorSpace.ColorComponentCount == 1)
                    {
                        for (int i = 0; i < 256; i++)
                        {
                            deviceNColor[0] = i / 255.0;
                            deviceNColorSpace.ConvertToRgb(deviceNColor, 0, indexedMask, i * 4);
                            indexedMask[i * 4 + 3] = 255;
                        }

                        if (anyMask)
                        {
                            image = ConvertIndexed8ToRgba(image, indexedMask);
                        }
                        else
                        {
                            image.Palette = indexedMask;

                            if (alignStride)
                            {
                                image = AlignStride(image);
                            }
                        }

                    }
                    else
                    {
                        // With several components every pixel is converted directly into a new
                        // buffer of 3 bytes (RGB), or 4 bytes (RGBA) when a mask follows. Each
                        // source component is read as one byte.
                        deviceNColorSpace.PrepareForImageColorConversion();

                        int width = image.Width;
                        int height = image.Height;
                        byte[] source = (image.ImageStream as PdfImageStream).Strips[0];
                        int destinationCoponentCount = anyMask ? 4 : 3;  //RGB or RGBA
                        byte[] destination = new byte[width * height * destinationCoponentCount];
                        int sourceCoponentCount = deviceNColorSpace.ColorComponentCount;

                        for (int i = 0; i < height; i++)
                        {
                            for (int j = 0; j < width; j++)
                            {
                                sourceOffset = (i * width + j) * sourceCoponentCount;

                                // The last byte of each destination pixel is set to 255 before
                                // ConvertImageSamplesToRgb writes the pixel. With 4 bytes per
                                // pixel that byte is the alpha.
                                destination[(i * width + j) * destinationCoponentCount + destinationCoponentCount - 1] = 255;

                                deviceNColorSpace.ConvertImageSamplesToRgb(source, sourceOffset, sourceCoponentCount, destination, (i * width + j) * destinationCoponentCount);
                            }
                        }

                        (image.ImageStream as PdfImageStream).Strips[0] = destination;
                    }
                    break;

                case PdfColorSpaceType.Lab:
                    if (image.BitsPerComponent == 8)
                    {
                        // Lab at 8 bpc becomes RGB, or RGBA when a mask follows or 32-bit output
                        // is forced. Other depths give null.
                        image = ConvertLabImageToRgb(image, anyMask || force32BitImages, bgra, alignStride);
                    }
                    else
                    {
                        image = null;
                    }
                    break;

                default:
                    image = null;
                    break;

            }

            // Merges the mask into the alpha of the RGBA samples. A 1-bit mask is a stencil, and
            // 8- and 16-bit masks are soft masks; other mask depths are left unapplied. A colour
            // key is used only when there is no mask image.
            if (anyMask && (image != null))
            {
                if ((image.Mask != null) && (image.Mask.ImageStream != null))
                {
                    switch (image.Mask.BitsPerComponent)
                    {
                        case 1:
                            image = ApplyStencilMask(image, nativeEngine);
                            break;

                        case 8:
                            image = ApplySoftMask(image);
                            break;

                        case 16:
                            image = ApplySoftMask16(image);
                            break;
                    }
                }
                else if (chromaKeyMask != null)
                {
                    image = ApplyChromaKeyMask(image, chromaKeyMask);
                }
            }

            return image;
        }

        // 8 bit RGB
        private static PdfVisualImage ConvertRgb24ToRgba(PdfVisualImage image, bool bgra)
        {
            // Expands tightly packed 3-byte pixels to 4 bytes with alpha 255. Example: a 2x1 image
            // grows from 6 bytes to 8. The loop runs over the source length.
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] sourceStrip = imageStream.Strips[0];
            byte[] destStrip = new byte[image.Width * image.Height * 4];

            int destIndex = 0;

            for (int i = 0; i < sourceStrip.Length; i += 3)
            {
                Buffer.BlockCopy(sourceStrip, i, destStrip, destIndex, 3);

                destStrip[destIndex + 3] = 255;

                destIndex += 4;
            }

            imageStream.Strips[0] = destStrip;

            // The swap runs after the expansion, exchanging bytes 0 and 2 of each 4-byte pixel in
            // place.
            if (bgra)
            {
                for (int i = 0; i < destStrip.Length; i += 4)
                {
                    byte temp = destStrip[i];

                    destStrip[i] = destStrip[i + 2];
                    destStrip[i + 2] = temp;
                }
            }

            return image;
        }

        // Convert from RGB 16 bit to RGB 8 bit
        private static PdfVisualImage ConvertRgb48ToRgb24(PdfVisualImage image, bool bgra, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            // Each 16-bit sample keeps its first byte. PDF stores samples most significant byte
            // first, so this is the high byte; for example 0x12 0x34 becomes 0x12.
            int sStride = image.Width * 6;
            int dStride = image.Width * 3;

            if (alignStride)
            {
                // alignment 32 bits
                dStride = ((dStride + 3) / 4) * 4;
            }

            byte[] destination = new byte[dStride * image.Height];

            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    int sIndex = i * sStride + 6 * j;
                    int dIndex = i * dStride + 3 * j;

                    destination[dIndex] = source[sIndex];
                    destination[dIndex + 1] = source[sIndex + 2];
                    destination[dIndex + 2] = source[sIndex + 4];
                }
            }

            imageStream.Strips[0] = destination;

            // The depth is updated so the caller's later checks see 8-bit data.
            image.BitsPerComponent = 8;

            if (bgra)
            {
                for (int i = 0; i < image.Height; i++)
                {
                    for (int j = 0; j < image.Width; j++)
                    {
                        int dIndex = i * dStride + 3 * j;
                        byte temp = destination[dIndex];

                        destination[dIndex] = destination[dIndex + 2];
                        destination[dIndex + 2] = temp;
                    }
                }
            }

            return image;
        }

        // Convert from 4 bit RGB to 8 bit RGB.  
        private static PdfVisualImage ConvertRgb12ToRgb24(PdfVisualImage image, bool bgra, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            // Twelve bits per pixel, with rows rounded up to whole bytes. Example: width 3 has 9
            // nibbles, which is 5 bytes.
            int sStride = ((image.Width * 3) + 1) / 2;
            int dStride = image.Width * 3;

            if (alignStride)
            {
                // alignment 32 bits
                dStride = ((dStride + 3) / 4) * 4;
            }

            byte[] destination = new byte[dStride * image.Height];
            int dSourceIndex, dDestIndex;
            bool currentPartial;
            byte red, green, blue;

            for (int i = 0; i < image.Height; i++)
            {
                dSourceIndex = 0;
                currentPartial = false;

                for (int j = 0; j < image.Width; j++)
                {
                    // Pixels alternate nibble alignment. An even pixel starts at a high nibble: R
                    // is the high nibble of byte k, G its low nibble, B the high nibble of k+1,
                    // and the index advances 1. An odd pixel takes R from the low nibble of k and
                    // G and B from byte k+1, and the index advances 2. The factor 17 maps 0..15
                    // onto 0..255.
                    if (currentPartial)
                    {
                        red = (byte)((source[i * sStride + dSourceIndex] & 0x0F) * 17);
                        green = (byte)(((source[i * sStride + dSourceIndex + 1] >> 4) & 0x0F) * 17);
                        blue = (byte)((source[i * sStride + dSourceIndex + 1] & 0x0F) * 17);

                        dSourceIndex++;
                    }
                    else
                    {
                        red = (byte)(((source[i * sStride + dSourceIndex] >> 4) & 0x0F) * 17);
                        green = (byte)((source[i * sStride + dSourceIndex] & 0x0F) * 17);
                        blue = (byte)(((source[i * sStride + dSourceIndex + 1] >> 4) & 0x0F) * 17);
                    }

                    dSourceIndex++;
                    currentPartial = !currentPartial;
                    dDestIndex = i * dStride + 3 * j;

                    destination[dDestIndex] = red;
                    destination[dDestIndex + 1] = green;
                    destination[dDestIndex + 2] = blue;
                }
            }

            imageStream.Strips[0] = destination;

            if (bgra)
            {
                for (int i = 0; i < image.Height; i++)
                {
                    for (int j = 0; j < image.Width; j++)
                    {
                        dDestIndex = i * dStride + 3 * j;

                        byte temp = destination[dDestIndex];

                        destination[dDestIndex] = destination[dDestIndex + 2];
                        destination[dDestIndex + 2] = temp;
                    }
                }
            }

            return image;
        }

        // Convert from 1 bit RGB to 8 bit RGB format
        private static PdfVisualImage ConvertRgb3ToRgb24(PdfVisualImage image, bool bgra, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            int dStride = image.Width * 3;

            if (alignStride)
            {
                // alignment 32 bits
                dStride = ((dStride + 3) / 4) * 4;
            }

            byte[] destination = new byte[dStride * image.Height];
            int dDestIndex;
            byte red, green, blue;

            // Each pixel takes three single bits, and each bit times 255 gives 0 or 255. Init is
            // called before the first read of every row.
            BitStreamReader reader = new BitStreamReader(new PdfMemoryStream(imageStream.Strips[0]));

            for (int i = 0; i < image.Height; i++)
            {
                reader.Init();

                for (int j = 0; j < image.Width; j++)
                {
                    red = (byte)(reader.ReadBits(1) * 255);
                    green = (byte)(reader.ReadBits(1) * 255);
                    blue = (byte)(reader.ReadBits(1) * 255);

                    dDestIndex = i * dStride + 3 * j;

                    destination[dDestIndex] = red;
                    destination[dDestIndex + 1] = green;
                    destination[dDestIndex + 2] = blue;
                }
            }

            imageStream.Strips[0] = destination;

            if (bgra)
            {
                for (int i = 0; i < image.Height; i++)
                {
                    for (int j = 0; j < image.Width; j++)
                    {
                        dDestIndex = i * dStride + 3 * j;

                        byte temp = destination[dDestIndex];

                        destination[dDestIndex] = destination[dDestIndex + 2];
                        destination[dDestIndex + 2] = temp;
                    }
                }
            }

            return image;
        }

        // 8 bit RGB to 32 bits aligned 8 bit RGB
        private static PdfVisualImage AlignRgb24Stride(PdfVisualImage image, bool bgra)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            // Rows are padded to a multiple of 4 bytes. Example: width 5 gives 15 bytes, padded to
            // 16. When the width is a multiple of 4 there is no copy.
            int strideAlignedTo4Bytes = ((image.Width * 3) + 3) / 4 * 4;
            int stride = image.Width * 3;

            if (strideAlignedTo4Bytes != stride)
            {
                byte[] sourceStrip = imageStream.Strips[0];
                byte[] destStrip = new byte[strideAlignedTo4Bytes * image.Height];

                for (int i = 0; i < image.Height; i++)
                {
                    Buffer.BlockCopy(sourceStrip, i * stride, destStrip, i * strideAlignedTo4Bytes, stride);
                }

                imageStream.Strips[0] = destStrip;
            }

            // The swap visits only the 3-byte pixels of each row and leaves any padding bytes
            // alone.
            if (bgra)
            {
                byte[] destStrip = imageStream.Strips[0];

                int destOffset;

                for (int i = 0; i < image.Height; i++)
                {
                    for (int j = 0; j < stride; j += 3)
                    {
                        destOffset = i * strideAlignedTo4Bytes + j;

                        byte temp = destStrip[destOffset];

                        destStrip[destOffset] = destStrip[destOffset + 2];
                        destStrip[destOffset + 2] = temp;
                    }
                }
            }

            return image;
        }

        // Convert gray 16 bit to gray 8 bit.    
        private static PdfVisualImage ConvertGray16ToGray8(PdfVisualImage image, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            // Keeps the first, high-order byte of each 16-bit sample.
            byte[] source = imageStream.Strips[0];
            int sStride = image.Width * 2;
            int dStride = image.Width;

            if (alignStride)
            {
                // alignment 32 bits
                dStride = ((dStride + 3) / 4) * 4;
            }

            byte[] destination = new byte[dStride * image.Height];

            int destIndex;

            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    int sIndex = i * sStride + 2 * j;
                    destIndex = i * dStride + j;

                    destination[destIndex] = source[sIndex];
                }
            }

            imageStream.Strips[0] = destination;
            image.BitsPerComponent = 8;

            return image;
        }

        // 1 bit indexed to 8 bit RGBA format
        private static PdfVisualImage ConvertIndexed1ToRgba(PdfVisualImage image, byte[] palette)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            // The palette holds 4 bytes per entry and the source rows are padded to whole bytes.
            // Output is tightly packed RGBA.
            byte[] source = imageStream.Strips[0];
            byte[] destination = new byte[image.Width * image.Height * 4];

            int strideR = (image.Width + 7) / 8;
            int index = 0;

            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    // Bits are read most significant first. Example: pixel 10 is in byte 1 at
                    // shift 7 - 2 = 5.
                    index = (source[i * strideR + (j / 8)] >> (7 - (j % 8))) & 1;

                    Buffer.BlockCopy(palette, 4 * index, destination, 4 * ((i * image.Width) + j), 4);
                }
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        // 2 bit indexed to 8 bit RGBA format
        private static PdfVisualImage ConvertIndexed2ToRgba(PdfVisualImage image, byte[] palette)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            byte[] destination = new byte[image.Width * image.Height * 4];

            int strideR = ((image.Width + 3) / 4);
            int index = 0;

            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    // Four indices per byte, highest pair first. Example: pixel 5 is in byte 1 at
                    // shift 6 - 2 = 4.
                    index = (source[i * strideR + j / 4] >> (6 - (2 * (j % 4)))) & 0x03;

                    Buffer.BlockCopy(palette, 4 * index, destination, 4 * ((i * image.Width) + j), 4);
                }
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        // 4 bit indexed to 8 bit RGBA format
        private static PdfVisualImage ConvertIndexed4ToRgba(PdfVisualImage image, byte[] palette)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            byte[] destination = new byte[image.Width * image.Height * 4];

            int strideR = ((image.Width + 1) / 2);
            int index = 0;

            for (int i = 0; i < image.Height; i++)
            {
                for (int j = 0; j < image.Width; j++)
                {
                    // Two indices per byte. Even pixels take the high nibble (shift 4) and odd
                    // pixels the low nibble (shift 0).
                    index = (source[i * strideR + (j / 2)] >> (4 - (4 * (j % 2)))) & 0x0F;

                    Buffer.BlockCopy(palette, 4 * index, destination, 4 * ((i * image.Width) + j), 4);
                }
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        // 8 bit indexed to 8 bit RGBA
        private static PdfVisualImage ConvertIndexed8ToRgba(PdfVisualImage image, byte[] palette)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            byte[] destination = new byte[image.Width * image.Height * 4];

            // One byte is one palette index, so each source byte selects a 4-byte entry. The loop
            // runs over the whole source length.
            for (int i = 0; i < source.Length; i++)
            {
                Buffer.BlockCopy(palette, 4 * source[i], destination, 4 * i, 4);
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        /// <summary>
        /// Necessary for imageMask and indexed color spaces to align lines to 32 bits
        /// </summary>
        private static PdfVisualImage AlignStride(PdfVisualImage image)
        {
            int stride = 0;

            // Computes the packed row size for the depth. Other depths leave it 0, which gives no
            // change below.
            switch (image.BitsPerComponent)
            {
                case 2:
                    stride = (image.Width + 3) / 4;
                    break;
                case 4:
                    stride = (image.Width + 1) / 2;
                    break;
                case 8:
                    stride = image.Width;
                    break;
                case 1:
                    stride = (image.Width + 7) / 8;
                    break;
            }

            // Rounded up to a multiple of 4. Example: 1 bpc at width 20 gives 3 bytes, padded to
            // 4.
            int newStride = ((stride + 3) / 4) * 4;

            if (stride != newStride)
            {
                PdfImageStream imageStream = image.ImageStream as PdfImageStream;

                byte[] source = imageStream.Strips[0];
                byte[] destination = new byte[newStride * image.Height];

                for (int i = 0; i < image.Height; i++)
                {
                    Buffer.BlockCopy(source, i * stride, destination, i * newStride, stride);
                }

                imageStream.Strips[0] = destination;
            }

            return image;
        }

        /// <summary>
        /// Converts 8-bit samples through a new PdfCalRgbColorSpace after scaling each byte to
        /// 0..1.
        /// </summary>
        private static PdfVisualImage ConvertCalRgbImageToRgb(PdfVisualImage image, bool addAlpha, bool bgra, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            int width = image.Width;
            int height = image.Height;
            // With alpha, buffer[3] is set to 255 once before the loop, and every per-pixel copy
            // includes it.
            int bpp = addAlpha ? 4 : 3;
            byte[] buffer = new byte[bpp];

            if (addAlpha)
            {
                buffer[3] = 255;
            }

            int stride = width * bpp;

            // Alignment is applied only to 3-byte output, because 4-byte pixels always give a row
            // size that is a multiple of 4.
            if (alignStride && !addAlpha)
            {
                stride = (((width * 3) + 3) / 4) * 4;
            }

            byte[] destination = new byte[stride * height];

            int sStride = width * 3;
            int sourceOffset, destOffset;
            byte[] source = imageStream.Strips[0];
            double[] color = new double[3];
            PdfCalRgbColorSpace cs = new PdfCalRgbColorSpace();

            for (int i = 0; i < height; i++)
            {
                sourceOffset = i * sStride;
                destOffset = i * stride;

                int sx = 0;
                int dx = 0;

                for (int j = 0; j < width; j++)
                {
                    color[0] = source[sourceOffset + sx] / 255.0;
                    color[1] = source[sourceOffset + sx + 1] / 255.0;
                    color[2] = source[sourceOffset + sx + 2] / 255.0;

                    cs.ConvertToRgb(color, 0, buffer, 0);

                    Buffer.BlockCopy(buffer, 0, destination, destOffset + dx, bpp);

                    sx += 3;
                    dx += bpp;
                }
            }

            if (bgra)
            {
                int index;
                byte temp;
                int rw = width * bpp;

                for (int i = 0; i < height; i++)
                {
                    destOffset = i * stride;

                    for (int j = 0; j < rw; j += bpp)
                    {
                        index = destOffset + j;

                        temp = destination[index];
                        destination[index] = destination[index + 2];
                        destination[index + 2] = temp;
                    }
                }
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        private static PdfVisualImage ConvertCmykImageToRgb(PdfVisualImage image, bool addAlpha, bool bgra, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            int width = image.Width;
            int height = image.Height;
            // Same output layout as the CalRGB path: 3 or 4 bytes per pixel, with alpha 255 preset
            // in the buffer.
            int bpp = addAlpha ? 4 : 3;
            byte[] buffer = new byte[bpp];

            if (addAlpha)
            {
                buffer[3] = 255;
            }

            int stride = width * bpp;

            if (alignStride && !addAlpha)
            {
                stride = (((width * 3) + 3) / 4) * 4;
            }

            byte[] destination = new byte[stride * height];

            int sStride = width * 4;
            int sourceOffset, destOffset;
            byte[] source = imageStream.Strips[0];
            double[] color = new double[4];
            double r = 0, g = 0, b = 0;

            for (int i = 0; i < height; i++)
            {
                sourceOffset = i * sStride;
                destOffset = i * stride;

                int sx = 0;
                int dx = 0;

                for (int j = 0; j < width; j++)
                {
                    color[0] = source[sourceOffset + sx] / 255.0;
                    color[1] = source[sourceOffset + sx + 1] / 255.0;
                    color[2] = source[sourceOffset + sx + 2] / 255.0;
                    color[3] = source[sourceOffset + sx + 3] / 255.0;

                    // Four bytes per pixel are scaled to 0..1 and converted. The results are
                    // rounded to the nearest byte with +0.5.
                    PdfColorUtility.ConvertCmykToRgb(color, 0, ref r, ref g, ref b);

                    buffer[0] = (byte)(r * 255 + 0.5);
                    buffer[1] = (byte)(g * 255 + 0.5);
                    buffer[2] = (byte)(b * 255 + 0.5);

                    Buffer.BlockCopy(buffer, 0, destination, destOffset + dx, bpp);

                    sx += 4;
                    dx += bpp;
                }
            }

            if (bgra)
            {
                int index;
                byte temp;
                int rw = width * bpp;

                for (int i = 0; i < height; i++)
                {
                    destOffset = i * stride;

                    for (int j = 0; j < rw; j += bpp)
                    {
                        index = destOffset + j;

                        temp = destination[index];
                        destination[index] = destination[index + 2];
                        destination[index + 2] = temp;
                    }
                }
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        private static PdfVisualImage ConvertLabImageToRgb(PdfVisualImage image, bool addAlpha, bool bgra, bool alignStride)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            int width = image.Width;
            int height = image.Height;
            int bpp = addAlpha ? 4 : 3;
            byte[] buffer = new byte[bpp];

            if (addAlpha)
            {
                buffer[3] = 255;
            }

            int stride = width * bpp;

            if (alignStride && !addAlpha)
            {
                stride = (((width * 3) + 3) / 4) * 4;
            }

            byte[] destination = new byte[stride * height];

            int sStride = width * 3;
            int sourceOffset, destOffset;
            byte[] source = imageStream.Strips[0];
            double[] color = new double[3];
            PdfLabColorSpace cs = new PdfLabColorSpace();

            for (int i = 0; i < height; i++)
            {
                sourceOffset = i * sStride;
                destOffset = i * stride;

                int sx = 0;
                int dx = 0;

                for (int j = 0; j < width; j++)
                {
                    // L is scaled from 0..255 to 0..100, and a and b are moved from 0..255 to
                    // -128..127. Example: bytes (255, 128, 128) give L 100, a 0, b 0.
                    color[0] = (source[sourceOffset + sx] / 255.0) * 100;
                    color[1] = source[sourceOffset + sx + 1] - 128;
                    color[2] = source[sourceOffset + sx + 2] - 128;

                    cs.ConvertToRgb(color, 0, buffer, 0);

                    Buffer.BlockCopy(buffer, 0, destination, destOffset + dx, bpp);

                    sx += 3;
                    dx += bpp;
                }
            }

            if (bgra)
            {
                int index;
                byte temp;
                int rw = width * bpp;

                for (int i = 0; i < height; i++)
                {
                    destOffset = i * stride;

                    for (int j = 0; j < rw; j += bpp)
                    {
                        index = destOffset + j;

                        temp = destination[index];
                        destination[index] = destination[index + 2];
                        destination[index + 2] = temp;
                    }
                }
            }

            imageStream.Strips[0] = destination;

            return image;
        }

        /// <summary>
        /// Expects 4-byte pixels and a 6-entry key in [Rmin Rmax Gmin Gmax Bmin Bmax] order. A
        /// pixel whose three channels all fall within their ranges gets alpha 0. Example: key [0 10
        /// 0 10 0 10] clears (5, 5, 5) but keeps (5, 11, 5).
        /// </summary>
        private static PdfVisualImage ApplyChromaKeyMask(PdfVisualImage image, int[] chromaKeyMask)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] destination = imageStream.Strips[0];

            for (int i = 0; i < destination.Length; i += 4)
            {
                if (destination[i] >= chromaKeyMask[0])
                {
                    if (destination[i] <= chromaKeyMask[1])
                    {
                        if (destination[i + 1] >= chromaKeyMask[2])
                        {
                            if (destination[i + 1] <= chromaKeyMask[3])
                            {
                                if (destination[i + 2] >= chromaKeyMask[4])
                                {
                                    if (destination[i + 2] <= chromaKeyMask[5])
                                    {
                                        destination[i + 3] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return image;
        }

        private static PdfVisualImage ApplyStencilMask(PdfVisualImage image, bool nativeEngine)
        {
            // Puts a 1-bit mask into the alpha of an RGBA image. When the sizes differ, the mask
            // or the image is resampled first.
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            byte[] mask = (image.Mask.ImageStream as PdfImageStream).Strips[0];

            int height = image.Height;
            int width = image.Width;

            int pos, ii, rowMi;
            bool notSyncDimentions = false;

            if (width != image.Mask.Width || height != image.Mask.Height)
            {
                // The soft mask size is not the same as the image
                // We need to resize the mask or the image, get the smaller size for better performance
                // Up is allways better
                if (width > image.Mask.Width || height > image.Mask.Height)
                {
                    // Resize Mask
                    mask = ResizeStencilMaskBilinear(mask, image.Mask.Width, image.Mask.Height, width, height);
                    notSyncDimentions = true;
                }
                else if (width < image.Mask.Width || height < image.Mask.Height)
                {
                    // Resize Image
                    if (width < 16 || height < 16)
                    {
                        // Use bilinear interpolation for small images
                        source = ResizeBilinear(source, width, height, image.Mask.Width, image.Mask.Height);
                    }
                    else
                    {
                        source = ResizeNearestNeighbor(source, width, height, image.Mask.Width, image.Mask.Height);
                    }
                    imageStream.Strips[0] = source;

                    width = image.Width = image.Mask.Width;
                    height = image.Height = image.Mask.Height;
                }
                else
                {
                    // big vs small scenario, we'll prefer upsizing the mask dues the fact that we'll still end up with 32 bit image at the end
                    mask = ResizeStencilMaskBilinear(mask, image.Mask.Width, image.Mask.Height, width, height);
                    notSyncDimentions = true;
                }
            }

            // A resampled mask holds one byte per pixel and is copied directly. Otherwise the mask
            // rows are packed bits at (width+7)/8 bytes.
            if (notSyncDimentions)
            {
                for (int i = 0; i < height; i++)
                {
                    rowMi = i * width;

                    for (int j = 0; j < width; j++)
                    {
                        source[4 * (rowMi + j) + 3] = mask[rowMi + j];
                    }
                }
            }
            else
            {
                int stride = (width + 7) / 8;

                for (int i = 0; i < height; i++)
                {
                    rowMi = i * width;
                    ii = i * stride;

                    for (int j = 0; j < width; j++)
                    {
                        pos = mask[ii + j / 8];
                        // The shift binds after the subtraction, so this tests bit 7 - j%8, most
                        // significant first. A set bit gives alpha 255 and a clear bit gives 0.
                        // Example: j = 3 tests shift 4.
                        source[4 * (rowMi + j) + 3] = (byte)(255 * ((pos >> 7 - j % 8) & 0x01));
                    }
                }
            }

            // When the image now matches the mask size, the bits are written to alpha and the Mask
            // is cleared. After a mask resample the Mask stays attached.
            if (width == image.Mask.Width)
            {
                if (height == image.Mask.Height)
                {
                    int stride = (width + 7) / 8;

                    for (int i = 0; i < height; i++)
                    {
                        rowMi = i * width;
                        ii = i * stride;

                        for (int j = 0; j < width; j++)
                        {
                            pos = mask[ii + j / 8];
                            source[4 * (rowMi + j) + 3] = (byte)(255 * ((pos >> 7 - j % 8) & 0x01));
                        }
                    }

                    image.Mask = null;
                }
            }

            return image;

        }

        /// <summary>
        /// Copies an 8-bit mask, one byte per pixel, into the alpha of an RGBA image, resampling
        /// when the sizes differ. The Mask is always cleared afterwards.
        /// </summary>
        private static PdfVisualImage ApplySoftMask(PdfVisualImage image)
        {
            PdfImageStream imageStream = image.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            byte[] mask = (image.Mask.ImageStream as PdfImageStream).Strips[0];

            int height = image.Height;
            int width = image.Width;

            int rowMi;

            if (width != image.Mask.Width || height != image.Mask.Height)
            {
                // The soft mask size is not the same as the image
                // We need to resize the mask or the image, get the smaller size for better performance
                // Up is allways better
                if (width > image.Mask.Width || height > image.Mask.Height)
                {
                    // Resize Mask
                    mask = ResizeMaskBilinear(mask, image.Mask.Width, image.Mask.Height, width, height);
                }
                else if (width == 1 && height == 1)
                {
                    // enlarge the image instead
                    int soursePos = image.Mask.Width * image.Mask.Height;
                    byte[] buffer = new byte[soursePos * 4];

                    for (int i = 0; i < buffer.Length; i += 4)
                    {
                        Buffer.BlockCopy(source, 0, buffer, i, 4);
                    }

                    source = buffer;
                    imageStream.Strips[0] = source;

                    image.Width = image.Mask.Width;
                    image.Height = image.Mask.Height;
                    height = image.Height;
                    width = image.Width;
                }
                else if (width < image.Mask.Width || height < image.Mask.Height)
                {
                    // Resize Image
                    if (width < 16 || height < 16)
                    {
                        // Avoid make something smaller than 16 pixels. Use bilinear interpolation for up sizing images that has masks.
                        // This is a common scenario with small images of checkboxes or radio buttons.

                        source = ResizeBilinear(source, width, height, image.Mask.Width, image.Mask.Height);
                        imageStream.Strips[0] = source;

                        image.Width = image.Mask.Width;
                        image.Height = image.Mask.Height;
                        height = image.Height;
                        width = image.Width;
                    }
                    else
                    {
                        mask = ResizeMaskBilinear(mask, image.Mask.Width, image.Mask.Height, width, height);
                    }
                }
                else
                {
                    // big vs small scenario, we'll prefer upsizing the mask dues the fact that we'll still end up with 32 bit image at the end
                    mask = ResizeMaskBilinear(mask, image.Mask.Width, image.Mask.Height, width, height);
                }
            }


            for (int i = 0; i < height; i++)
            {
                rowMi = i * width;

                for (int j = 0; j < width; j++)
                {
                    source[4 * (rowMi + j) + 3] = mask[rowMi + j];
                }
            }

            image.Mask = null;

            return image;
        }

        private static PdfVisualImage ApplySoftMask16(PdfVisualImage image)
        {
            // Reduces the 16-bit mask to its high bytes in a width*height array, replaces the
            // mask's strip, and then reuses the 8-bit soft mask path.
            PdfImageStream imageStream = image.Mask.ImageStream as PdfImageStream;

            byte[] source = imageStream.Strips[0];
            byte[] destination = new byte[image.Mask.Width * image.Mask.Height];

            for (int i = 0; i < source.Length / 2; i++)
            {
                destination[i] = source[i * 2];
            }

            imageStream.Strips[0] = destination;

            return ApplySoftMask(image);
        }
        #region Resizing

        /// <summary>
        /// Maps each target pixel back by truncating j/proportion. Example: 2 to 4 columns maps 0,
        /// 1, 2, 3 to 0, 0, 1, 1. RGB is copied and alpha is set to 255.
        /// </summary>
        static byte[] ResizeNearestNeighbor(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            byte[] target = new byte[targetWidth * targetHeight * 4];

            double proportionX = (double)targetWidth / (double)sourceWidth;
            double proportionY = (double)targetHeight / (double)sourceHeight;
            int y2;
            int x;

            for (int i = 0; i < targetHeight; i++)
            {
                for (int j = 0; j < targetWidth; j++)
                {
                    x = (int)(j / proportionX);
                    y2 = (int)(i / proportionY);

                    target[(i * targetWidth + j) * 4] = source[(y2 * sourceWidth + x) * 4];
                    target[(i * targetWidth + j) * 4 + 1] = source[(y2 * sourceWidth + x) * 4 + 1];
                    target[(i * targetWidth + j) * 4 + 2] = source[(y2 * sourceWidth + x) * 4 + 2];
                    target[(i * targetWidth + j) * 4 + 3] = 255;
                }
            }

            return target;
        }

        /// <summary>
        /// Blends the four nearest source pixels of an RGBA image for each target pixel. Neighbours
        /// are clamped to the last row and column, and alpha is set to 255.
        /// </summary>
        static byte[] ResizeBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            byte[] target = new byte[targetWidth * targetHeight * 4];

            double proportionX = (double)targetWidth / (double)sourceWidth;
            double proportionY = (double)targetHeight / (double)sourceHeight;
            double x;
            double y;
            int x1, x2, y1, y2;
            double xr, yr;
            byte p1, p2, p3, p4;
            byte r, g, b;

            for (int i = 0; i < targetHeight; i++)
            {
                for (int j = 0; j < targetWidth; j++)
                {
                    x = j / proportionX;
                    y = i / proportionY;

                    x1 = (int)Math.Floor(j / proportionX);
                    y1 = (int)Math.Floor(i / proportionY);

                    if (x1 >= sourceWidth - 1)
                    {
                        x2 = x1;
                    }
                    else
                    {
                        x2 = x1 + 1;
                    }

                    if (y1 >= sourceHeight - 1)
                    {
                        y2 = y1;
                    }
                    else
                    {
                        y2 = y1 + 1;
                    }

                    xr = x - x1;
                    yr = y - y1;

                    p1 = source[4 * (y1 * sourceWidth + x1)];
                    p2 = source[4 * (y1 * sourceWidth + x2)];
                    p3 = source[4 * (y2 * sourceWidth + x2)];
                    p4 = source[4 * (y2 * sourceWidth + x1)];

                    // p1 is top-left, p2 top-right, p3 bottom-right and p4 bottom-left, weighted
                    // by the fractional offsets. Example: a source of width 2 scaled to 4 gives x
                    // = 0.5 for target 1, a half-and-half blend of its two neighbours.
                    r = (byte)Math.Round(p1 * (1 - xr) * (1 - yr) + p2 * xr * (1 - yr) + p4 * (1 - xr) * yr + p3 * xr * yr);

                    p1 = source[4 * (y1 * sourceWidth + x1) + 1];
                    p2 = source[4 * (y1 * sourceWidth + x2) + 1];
                    p3 = source[4 * (y2 * sourceWidth + x2) + 1];
                    p4 = source[4 * (y2 * sourceWidth + x1) + 1];

                    g = (byte)Math.Round(p1 * (1 - xr) * (1 - yr) + p2 * xr * (1 - yr) + p4 * (1 - xr) * yr + p3 * xr * yr);

                    p1 = source[4 * (y1 * sourceWidth + x1) + 2];
                    p2 = source[4 * (y1 * sourceWidth + x2) + 2];
                    p3 = source[4 * (y2 * sourceWidth + x2) + 2];
                    p4 = source[4 * (y2 * sourceWidth + x1) + 2];

                    b = (byte)Math.Round(p1 * (1 - xr) * (1 - yr) + p2 * xr * (1 - yr) + p4 * (1 - xr) * yr + p3 * xr * yr);

                    target[4 * (i * targetWidth + j)] = r;
                    target[4 * (i * targetWidth + j) + 1] = g;
                    target[4 * (i * targetWidth + j) + 2] = b;
                    target[4 * (i * targetWidth + j) + 3] = 255;
                }
            }

            return target;
        }

        /// <summary>
        /// Single-channel form of the bilinear resize, for 8-bit soft masks stored one byte per
        /// pixel.
        /// </summary>
        static byte[] ResizeMaskBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            byte[] target = new byte[targetWidth * targetHeight];

            double proportionX = (double)targetWidth / (double)sourceWidth;
            double proportionY = (double)targetHeight / (double)sourceHeight;
            double x;
            double y;
            int x1, x2, y1, y2;
            double xr, yr;
            byte p1, p2, p3, p4;
            byte r;

            for (int i = 0; i < targetHeight; i++)
            {
                for (int j = 0; j < targetWidth; j++)
                {
                    x = j / proportionX;
                    y = i / proportionY;

                    x1 = (int)Math.Floor(j / proportionX);
                    y1 = (int)Math.Floor(i / proportionY);

                    if (x1 >= sourceWidth - 1)
                    {
                        x2 = x1;
                    }
                    else
                    {
                        x2 = x1 + 1;
                    }

                    if (y1 >= sourceHeight - 1)
                    {
                        y2 = y1;
                    }
                    else
                    {
                        y2 = y1 + 1;
                    }

                    xr = x - x1;
                    yr = y - y1;

                    p1 = source[y1 * sourceWidth + x1];
                    p2 = source[y1 * sourceWidth + x2];
                    p3 = source[y2 * sourceWidth + x2];
                    p4 = source[y2 * sourceWidth + x1];

                    r = (byte)Math.Round(p1 * (1 - xr) * (1 - yr) + p2 * xr * (1 - yr) + p4 * (1 - xr) * yr + p3 * xr * yr);

                    target[i * targetWidth + j] = r;
                }
            }

            return target;
        }

        /// <summary>
        /// Reads a packed 1-bit mask, with rows of (width+7)/8 bytes, and expands each of the four
        /// neighbouring bits to 0 or 255 before blending. The result is one byte per pixel.
        /// Example: one clear and one set bit at xr 0.5 give 127.5, which rounds to 128.
        /// </summary>
        static byte[] ResizeStencilMaskBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            byte[] target = new byte[targetWidth * targetHeight];

            double proportionX = (double)targetWidth / (double)sourceWidth;
            double proportionY = (double)targetHeight / (double)sourceHeight;
            double x;
            double y;
            int x1, x2, y1, y2;
            double xr, yr;
            byte r;
            byte r1, r2, r3, r4;
            byte tmp;
            int sourceStride = (sourceWidth + 7) / 8;

            for (int i = 0; i < targetHeight; i++)
            {
                for (int j = 0; j < targetWidth; j++)
                {
                    x = j / proportionX;
                    y = i / proportionY;

                    x1 = (int)Math.Floor(j / proportionX);
                    y1 = (int)Math.Floor(i / proportionY);

                    if (x1 >= sourceWidth - 1)
                    {
                        x2 = x1;
                    }
                    else
                    {
                        x2 = x1 + 1;
                    }

                    if (y1 >= sourceHeight - 1)
                    {
                        y2 = y1;
                    }
                    else
                    {
                        y2 = y1 + 1;
                    }

                    xr = x - x1;
                    yr = y - y1;

                    tmp = source[y1 * sourceStride + x1 / 8];
                    r1 = (byte)(255 * ((tmp >> 7 - x1 % 8) & 0x01));

                    tmp = source[y1 * sourceStride + x2 / 8];
                    r2 = (byte)(255 * ((tmp >> 7 - x2 % 8) & 0x01));

                    tmp = source[y2 * sourceStride + x2 / 8];
                    r3 = (byte)(255 * ((tmp >> 7 - x2 % 8) & 0x01));

                    tmp = source[y2 * sourceStride + x1 / 8];
                    r4 = (byte)(255 * ((tmp >> 7 - x1 % 8) & 0x01));

                    r = (byte)Math.Round(r1 * (1 - xr) * (1 - yr) + r2 * xr * (1 - yr) + r4 * (1 - xr) * yr + r3 * xr * yr);

                    target[i * targetWidth + j] = r;
                }
            }

            return target;
        }

        #endregion
    }
}
