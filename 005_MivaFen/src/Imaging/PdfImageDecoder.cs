/*
 * Turns a PDF image stream into a PdfVisualImage. Decode reads the image dictionary (size, bit
 * depth, color space, Decode and Mask entries) and runs the stream through its filters via
 * DecodeImageData. It then repairs results flagged isJpeg2000, whose color space may have to be
 * inferred from the byte count, and applies the Decode array to the samples. Next it attaches
 * either a separately decoded mask stream or an alpha plane split off from four-byte pixels. When
 * the context asks for the next-gen engine, ConvertForNextGenEngine rewrites the pixels as 8-bit
 * RGB, RGBA or palette data, optionally swapping red and blue and padding rows to four bytes, and
 * finally writes any stencil, soft or color-key mask into the alpha channel. Pixel data lives in
 * PdfImageStream.Strips; the private helpers replace Strips[0] and return the same PdfVisualImage,
 * so each step works on the previous step's output.
 */
#pragma warning disable SA1135 // Qualify items from file-based namespaces

using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

#pragma warning restore SA1135 // Qualify items from file-based namespaces
namespace MivaFen.Imaging
{
    /// <summary>
    /// Provides support for decoding image objects in PDF document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoder
    {
        /// <summary>
        /// Decode image object from PDF.
        /// </summary>
        internal static PdfVisualImage BatchBuildLine(PdfCosStream imageObject)
        {
            return Decode(imageObject, true, false, false, null);
        }

        /// <summary>
        /// Decode image object from PDF.
        /// </summary>
        /// <param name="imageObject">PDF image object.</param>
        /// <param name="decodeJpeg">Indicates whether to decode DCT encoded images; otherwise, they are represented as streams.</param>
        /// <param name="decodeMask">Indicates whether to decode mask.</param>
        /// <param name="isMask">Indicates whether image object is mask.</param>
        /// <param name="context">Image decoder context.</param>
        /// <returns>Visual image from image object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeJpeg, bool decodeMask, bool isMask, PdfImageDecoderContext context)
        {
            // A null context turns every flag off. BGRA output and four-byte row alignment are
            // honored only together with DecodeForNextGenEngine, so setting them alone has no
            // effect.
            var decodeForNextGenEngine = context is not null && context.DecodeForNextGenEngine;
            var decodeToBgra = (context is not null && context.DecodeToBgra) && decodeForNextGenEngine;
            var alignStrideTo4Bytes = (context is not null && context.AlignStrideTo4Bytes) && decodeForNextGenEngine;
            // Force32BitImages is read even when next-gen decoding is off, but it only takes
            // effect inside ConvertForNextGenEngine.
            var force32BitImages = context is not null && context.Force32BitImages;
            // A missing Width or Height becomes 0, and a missing BitsPerComponent becomes 8. With
            // a width or height of 0, every row and buffer computed below has zero size.
            var width = imageObject.ListActivator(PdfNames.Width, 0);
            var height = imageObject.ListActivator(PdfNames.Height, 0);
            var bitsPerComponent = imageObject.ListActivator(PdfNames.BitsPerComponent, 8);
            var colorComponentCount = 0;
            var imageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
            // An image mask is always handled as a one-channel, 1-bit stencil, whatever the
            // dictionary says. Its ColorSpace entry is also skipped below, so colorSpace stays
            // null for masks.
            if (imageMask)
            {
                bitsPerComponent = 1;
                colorComponentCount = 1;
            }

            PdfColorSpace colorSpace = null;
            // Without a ColorSpace entry, and when the image is not a mask, colorComponentCount
            // stays 0. The row size then counts only the extra channels read below.
            if (imageObject[PdfNames.ColorSpace] is not null && (imageMask is false))
            {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
                colorComponentCount = colorSpace.ColorComponentCount;
            }

            // These values are a first guess. They are computed again once the isJpeg2000 branch
            // has settled the color space and component count.
            var decode = GetDecodeValues(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
            // A Mask entry that is an array yields a color key with two bounds per component. A
            // Mask given as a stream leaves this null and is handled later as a mask image.
            var chromaKeyMask = GetColorKeyMask(imageObject, colorComponentCount);
            var imageFormat = PdfVisualImageFormat.Raw;
            PdfImageStream imageStream = null;
            PdfBlockStream maskImageStream = null;
            // A missing Filter gives an empty string, so neither flag below can be set.
            var filter = imageObject.GetKeyValueAsString(PdfNames.Filter, string.Empty);
            // The filter value is searched as text, so a match anywhere in the returned string
            // sets the flag. The search keys come from SelectionResolver.NavigateProcess and are
            // compared as they are.
            var isJpg = filter.IndexOf(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(27226)) is not -1;
            var isJpeg2000 = filter.IndexOf(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(27235)) is not -1;
            var jpxChannelCount = 0;
            if (isJpeg2000)
            {
                // For isJpeg2000 images, an extra channel count is read from the dictionary,
                // defaulting to 0. It is added to the component count when the row size is
                // computed, and a value of 1 later decides whether a fourth byte per pixel is kept
                // as alpha.
                jpxChannelCount = imageObject.ListActivator(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(27244), 0);
            }

            // With decodeJpeg false, compressed images are tagged Jpeg or Jpeg2000. That keeps
            // imageFormat away from Raw, so the sample post-processing further down is skipped for
            // them.
            if (decodeJpeg is false)
            {
                if (isJpg)
                {
                    imageFormat = PdfVisualImageFormat.Jpeg;
                }
                else if (isJpeg2000)
                {
                    imageFormat = PdfVisualImageFormat.Jpeg2000;
                }
            }

            // Bytes per row, rounded up to whole bytes and computed in long so that large images
            // cannot overflow. For example, width 10 with 3 components at 8 bits gives (240 + 7) /
            // 8 = 30, and width 10 at 1 component and 1 bit gives (10 + 7) / 8 = 2.
            var expandedWidth = (((long)width * (colorComponentCount + jpxChannelCount) * bitsPerComponent) + 7) / 8;
            // Negative sizes, or a total byte count reaching int.MaxValue, skip decoding entirely
            // and leave imageStream null. A 50000 by 50000 gray 8-bit image, for example, needs
            // 2.5 billion bytes and is rejected.
            if ((width >= 0) && (height >= 0) && (expandedWidth >= 0) && (((expandedWidth * height) >= int.MaxValue) is false))
            {
                var isDecodedForRendering = false;
                if (context is not null)
                {
                    // The rendering shortcut applies only when IsDctRgbImage accepts the
                    // dictionary. The data then goes straight into a three-bytes-per-pixel stream
                    // with an RGB color space, and everything in the isDecodedForRendering branch
                    // below is skipped, including the Decode array step.
                    if (context.DecodeForRendering)
                    {
                        if (IsDctRgbImage(imageObject))
                        {
                            imageStream = DecodeRgbJpeg(imageObject, width, height);
                            colorSpace = PdfRgbColorSpace.Instance;
                            isDecodedForRendering = true;
                        }
                    }
                }

                if (isDecodedForRendering is false)
                {
                    // For isJpeg2000 data without a color space, the row size is unknown, so 0 is
                    // passed as the row width to the filter chain.
                    if (isJpeg2000 && (colorSpace is null))
                    {
                        expandedWidth = 0;
                    }

                    // Width and height are passed by reference because Filter.DisconnectForm may
                    // replace them. Every later size check and buffer uses the values it leaves
                    // behind, not the dictionary's.
                    imageStream = DecodeImageData(imageObject, (int)expandedWidth, decodeJpeg, jpxChannelCount is 0, colorComponentCount, ref width, ref height);

                    // An empty result is treated exactly like no result, so later steps only need
                    // to test for null.
                    if ((imageStream is not null) && (imageStream.Length is 0))
                    {
                        imageStream = null;
                    }

                    if ((imageStream is not null) && isJpeg2000)
                    {
                        // With no color space in the dictionary, the bytes per pixel decide it.
                        // For a 100 by 50 image, 5000 bytes means gray and 15000 means RGB. 20000
                        // means RGB when jpxChannelCount is 1, because the fourth byte is an extra
                        // channel, and CMYK otherwise.
                        if (colorSpace is null)
                        {
                            var streamLength = imageStream.Length;
                            if (streamLength == width * height)
                            {
                                colorSpace = PdfGrayColorSpace.Instance;
                                // Clearing the Decode entry changes the caller's dictionary. It
                                // makes the recomputed decode values fall back to the defaults for
                                // the inferred color space.
                                imageObject[PdfNames.Decode] = null;
                                colorComponentCount = 1;
                            }
                            else if ((streamLength == width * height * 3) || ((streamLength == width * height * 4) && (jpxChannelCount == 1)))
                            {
                                colorSpace = PdfRgbColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                colorComponentCount = 3;
                            }
                            else if (streamLength == width * height * 4)
                            {
                                colorSpace = PdfCmykColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                colorComponentCount = 4;
                            }
                        }

                        // DeviceN samples are turned into plain gray or RGB here, so later stages
                        // never see DeviceN data from this path.
                        if ((colorSpace is not null) && colorSpace.Type == PdfColorSpaceType.DeviceN)
                        {
                            var deviceNColorSpace = colorSpace as PdfDeviceNColorSpace;
                            var numCOmps = deviceNColorSpace.ColorComponentCount;
                            var rgb = new byte[3];
                            double[] input = null;
                            // With one component, a 256-entry lookup table maps each byte to the
                            // average of its RGB conversion, rounded. If input 0.5 converts to
                            // (30, 60, 90), the entry becomes (180 / 3.0) + 0.5, truncated to 60.
                            if (numCOmps is 1)
                            {
                                var lut = new byte[256];
                                input = new double[1];
                                for (var i = 0; i < lut.Length; i++)
                                {
                                    input[0] = i / 255.0;
                                    deviceNColorSpace.ConvertToRgb(input, 0, rgb, 0);
                                    lut[i] = (byte)(((rgb[0] + rgb[1] + rgb[2]) / 3.0) + 0.5);
                                }

                                // The stream is rewritten in place. Each step reads the byte at
                                // the current position with Peek and writes its lookup value with
                                // WriteByte, so the output keeps the same length and layout.
                                imageStream.Position = 0;
                                for (var i = 0; i < imageStream.Length; i++)
                                {
                                    var val = imageStream.Peek();
                                    imageStream.WriteByte(lut[val]);
                                }

                                colorSpace = PdfGrayColorSpace.Instance;
                            }
                            else
                            {
                                // With several components, each pixel's bytes are scaled to 0..1
                                // and converted to RGB, and the result goes into a new stream
                                // three bytes wide per pixel. Reading stops at the first short
                                // read, so a trailing partial pixel is dropped.
                                var jpxRgbStream = new PdfImageStream(width * 3, height);
                                imageStream.Position = 0;
                                var samples = new byte[numCOmps];
                                input = new double[numCOmps];
                                var read = imageStream.Read(samples, 0, numCOmps);
                                while (read == numCOmps)
                                {
                                    for (var i = 0; i < numCOmps; i++)
                                    {
                                        input[i] = samples[i] / 255.0;
                                    }

                                    deviceNColorSpace.ConvertToRgb(input, 0, rgb, 0);
                                    jpxRgbStream.Write(rgb, 0, 3);
                                    read = imageStream.Read(samples, 0, numCOmps);
                                }

                                imageStream = jpxRgbStream;
                                colorSpace = PdfRgbColorSpace.Instance;
                            }
                        }

                        // Lab data is never split or patched. ICCBased and RGB spaces qualify only
                        // when an ICC space's alternate is RGB.
                        if ((colorSpace is not null) && colorSpace.Type is not PdfColorSpaceType.Lab)
                        {
                            if (colorSpace.Type is PdfColorSpaceType.IccBased || colorSpace.Type is PdfColorSpaceType.Rgb)
                            {
                                var isV2CompatibleColorSpace = true;
                                if (colorSpace is PdfIccColorSpace iccColorSpace)
                                {
                                    isV2CompatibleColorSpace = iccColorSpace.AlternateColorSpace.Type is PdfColorSpaceType.Rgb;
                                }

                                if (isV2CompatibleColorSpace)
                                {
                                    // Four bytes per pixel in an RGB-type space means the data
                                    // carries an extra channel after the color bytes.
                                    var rgbaLength = width * height * 4;
                                    if (imageStream.Length == rgbaLength)
                                    {
                                        if (decodeForNextGenEngine)
                                        {
                                            // For the next-gen engine the data stays four bytes
                                            // per pixel. Unless jpxChannelCount is 1, the fourth
                                            // byte of every pixel is forced to 255 so it reads as
                                            // fully opaque; with a count of 1 it is kept as alpha.
                                            if (jpxChannelCount != 1)
                                            {
                                                var strips = imageStream.Strips;
                                                for (var i = 0; i < strips.Length; i++)
                                                {
                                                    for (var j = 0; j < strips[i].Length; j += 4)
                                                    {
                                                        strips[i][j + 3] = 255;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The row size is recomputed without the extra
                                            // channel, because the stream built here holds only
                                            // the color bytes. For example, width 4 with 3
                                            // components at 8 bits gives 12 bytes.
                                            expandedWidth = (((long)width * colorComponentCount * bitsPerComponent) + 7) / 8;
                                            var stream = new PdfImageStream((int)expandedWidth, height);
                                            maskImageStream = new PdfBlockStream();
                                            var data = new byte[4];
                                            // Every fourth byte goes to maskImageStream and the
                                            // other three to the new color stream, so a 2 by 1
                                            // image of 8 bytes becomes 6 color bytes plus 2 mask
                                            // bytes.
                                            for (var i = 0; i < rgbaLength; i += 4)
                                            {
                                                var read = imageStream.Read(data, 0, 4);
                                                stream.Write(data, 0, 3);
                                                maskImageStream.WriteByte(data[3]);
                                            }

                                            maskImageStream.Position = 0;
                                            stream.Position = 0;
                                            imageStream = stream;
                                            // The split-off bytes are kept as a soft mask only
                                            // when jpxChannelCount is 1; otherwise they are
                                            // discarded.
                                            if (jpxChannelCount != 1)
                                            {
                                                maskImageStream = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Computed again because the color space, the component count and the
                        // dictionary's Decode entry may all have changed in the isJpeg2000 branch.
                        decode = GetDecodeValues(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
                    }

                    // Only Raw output is restructured and decoded. Data kept as Jpeg or Jpeg2000
                    // is passed on untouched.
                    if ((imageFormat is PdfVisualImageFormat.Raw) && (imageStream is not null))
                    {
                        // A stream without strips is copied into a PdfImageStream of expandedWidth
                        // by height. The steps below edit Strips in place, so they need that
                        // layout.
                        if (imageStream.Strips is null)
                        {
                            var stream = new PdfImageStream((int)expandedWidth, height);
                            var data = new byte[height * expandedWidth];
                            var read = imageStream.Read(data, 0, data.Length);
                            stream.Write(data, 0, data.Length);
                            imageStream = stream;
                            imageStream.Position = 0;
                        }

                        // When a gray image arrives with three bytes per pixel, each triple is
                        // averaged into one byte, truncating: (30, 60, 91) gives 181 / 3 = 60. The
                        // new stream then holds one byte per pixel.
                        if (imageStream.Length == height * expandedWidth * 3 && (colorSpace is not null) && colorSpace.Type == PdfColorSpaceType.Gray)
                        {
                            imageStream.Position = 0;
                            var stream = new PdfImageStream((int)expandedWidth, height);
                            var data = new byte[3];
                            while (imageStream.Read(data, 0, data.Length) == data.Length)
                            {
                                stream.WriteByte((byte)((data[0] + data[1] + data[2]) / 3));
                            }

                            imageStream = stream;
                            imageStream.Position = 0;
                        }

                        // For image masks every byte is complemented, so each packed stencil bit
                        // flips, for example 0x0F becomes 0xF0. This happens before the Decode
                        // step, and the Decode step can flip the bits again.
                        if (imageMask)
                        {
                            for (var i = 0; i < imageStream.Strips.Length; i++)
                            {
                                for (var j = 0; j < imageStream.Strips[i].Length; j++)
                                {
                                    imageStream.Strips[i][j] = (byte)~imageStream.Strips[i][j];
                                }
                            }
                        }

                        // Indexed images have their decode range expressed in index units, so the
                        // maximum index is passed. At 4 bits that is (1 << 4) - 1 = 15.
                        if ((colorSpace is not null) && colorSpace.Type is PdfColorSpaceType.Indexed)
                        {
                            ApplyIndexedDecode(imageStream, decode, (1 << bitsPerComponent) - 1);
                        }
                        else
                        {
                            ApplyDecode(imageStream, decode, colorComponentCount);
                        }
                    }
                }
            }

            // The result is built whether or not decoding succeeded. It keeps a reference to the
            // source dictionary so that later code can reach it.
            var visualImage = new PdfVisualImage();
            visualImage.CosStream = imageObject;
            visualImage.ImageFormat = imageFormat;
            visualImage.ImageStream = imageStream;
            visualImage.BitsPerComponent = bitsPerComponent;
            visualImage.ColorSpace = colorSpace;
            visualImage.Width = width;
            visualImage.Height = height;
            visualImage.IsImageMask = imageMask;
            visualImage.ChromaKeyMask = chromaKeyMask;
            if (decodeMask)
            {
                // A Mask entry given as an array is not a PdfCosStream, so in that case the SMask
                // stream is tried instead.
                var maskObject = imageObject[PdfNames.Mask] as PdfCosStream;
                if (maskObject is null)
                {
                    maskObject = imageObject[PdfNames.SMask] as PdfCosStream;
                }

                if (maskObject is not null)
                {
                    // The mask is decoded with four-byte row alignment turned off, so its rows
                    // stay tightly packed for the mask helpers. The flag is restored to its
                    // earlier value afterwards. If the recursive Decode throws, the context keeps
                    // the changed value.
                    if (alignStrideTo4Bytes && context is not null)
                    {
                        context.AlignStrideTo4Bytes = false;
                    }

                    // The recursive call decodes compressed data, never looks for a further mask,
                    // and marks itself as a mask. Because of that mark, the mask is not itself
                    // converted for the next-gen engine.
                    visualImage.Mask = Decode(maskObject, true, false, true, context);
                    if (context is not null)
                    {
                        context.AlignStrideTo4Bytes = alignStrideTo4Bytes;
                    }
                }
            }

            // An alpha plane split off from four-byte pixels replaces any mask decoded from the
            // dictionary. It is wrapped as an 8-bit gray image of the same size, so ApplySoftMask
            // handles it later.
            if (maskImageStream is not null)
            {
                visualImage.Mask = new PdfVisualImage()
                {
                    CosStream = imageObject,
                    ImageStream = maskImageStream,
                    BitsPerComponent = 8,
                    ColorSpace = PdfGrayColorSpace.Instance,
                    Width = width,
                    Height = height
                };
            }

            if (decodeForNextGenEngine)
            {
                // Here context is never null, because decodeForNextGenEngine requires it. The
                // conversion can return null for bit depths or color spaces it does not handle,
                // and that null is what Decode returns.
                if (isMask is false)
                {
                    visualImage = ConvertForNextGenEngine(visualImage, decodeToBgra, context.DecodeForNextGenNativeEngine, alignStrideTo4Bytes, force32BitImages);
                }
            }

            return visualImage;
        }

        /// <summary>
        /// Works on a clone of the internal stream. Without QuoteFile, decoding starts at offset 0.
        /// With QuoteFile, it starts at the original stream's current position, and afterwards the
        /// original is moved to wherever the clone stopped, so the next reader continues after the
        /// consumed data.
        /// </summary>
        private static PdfImageStream DecodeImageData(PdfCosStream imageObject, int expandedWidth, bool decodeJpeg, bool hasNoExtraChannels, int colorComponentCount, ref int width, ref int height)
        {
            PdfStream stream = imageObject.InternalStream.Clone();
            if (imageObject.QuoteFile is false)
            {
                stream.Position = 0;
            }

            var filters = new PdfCosArray();
            var filterParams = new PdfCosArray();
            // Filter.BatchBuildLine fills the two arrays with the filter chain and its parameters
            // from the dictionary. The position copy for QuoteFile comes after this call.
            Filter.BatchBuildLine(imageObject, filters, filterParams);

            if (imageObject.QuoteFile)
            {
                stream.Position = imageObject.InternalStream.Position;
            }

            var imageStream = Filter.DisconnectForm(stream, filters, filterParams, decodeJpeg, imageObject.QuoteFile, hasNoExtraChannels, colorComponentCount, expandedWidth, ref width, ref height);
            if (imageObject.QuoteFile)
            {
                imageObject.InternalStream.Position = stream.Position;
            }

            return imageStream;
        }

        /// <summary>
        /// Returns a fixed array of 64 entries, two per component (a minimum and a maximum);
        /// entries beyond the component count stay 0. Without a Decode array, each pair is [0, 1],
        /// or [0, 2^bits - 1] for Indexed spaces. For example, RGB gives 0, 1, 0, 1, 0, 1, and a
        /// 4-bit Indexed space gives 0, 15.
        /// </summary>
        private static double[] GetDecodeValues(PdfCosStream imageObject, PdfColorSpace colorSpace, int colorComponentCount, int bitsPerComponent)
        {
            var decode = new double[64];
            var decodeArray = imageObject[PdfNames.Decode] as PdfCosArray;
            if (decodeArray is not null)
            {
                var decodeArrayData = decodeArray.PublishToolbox();
                // A Decode array shorter than two entries per component leaves the missing entries
                // at 0. Longer arrays are cut off at two per component.
                var count = System.Math.Min(colorComponentCount * 2, decodeArrayData.Length);
                for (var i = 0; i < count; i++)
                {
                    decode[i] = decodeArrayData[i];
                }
            }
            else
            {
                var max = (colorSpace is null) || (colorSpace.Type is not PdfColorSpaceType.Indexed) ? 1 : (1 << bitsPerComponent) - 1;
                for (var i = 0; i < colorComponentCount * 2; i++)
                {
                    decode[i] = (i & 1) is 1 ? max : 0;
                }
            }

            return decode;
        }

        /// <summary>
        /// Returns null unless the Mask entry is an array. The result always has two entries per
        /// component; values missing from a short array stay 0, and extras are ignored. An RGB
        /// image with a six-value Mask array yields those six values as min/max pairs.
        /// </summary>
        private static int[] GetColorKeyMask(PdfCosStream imageObject, int colorComponentCount)
        {
            int[] colorKeyMask = null;
            var maskArray = imageObject[PdfNames.Mask] as PdfCosArray;
            if (maskArray is not null)
            {
                var maskArrayData = maskArray.CheckFunction();
                var count = System.Math.Min(maskArrayData.Length, colorComponentCount * 2);
                colorKeyMask = new int[colorComponentCount * 2];
                for (var i = 0; i < count; i++)
                {
                    colorKeyMask[i] = maskArrayData[i];
                }
            }

            return colorKeyMask;
        }

        /// <summary>
        /// Only the first decode pair is used. Each value is truncated to an integer and then
        /// scaled by 256, so the arithmetic below is fixed point with 8 fractional bits.
        /// </summary>
        private static void ApplyIndexedDecode(PdfImageStream imageStream, double[] decode, int maxValue)
        {
            var decodeMin = (int)decode[0] * 256;
            var decodeMax = (int)decode[1] * 256;
            var offset = decodeMin;
            var scale = (decodeMax - decodeMin) / maxValue;

            // The default pair [0, maxValue] leaves the data unchanged. Any other pair at 1 bit
            // complements every byte, which flips every packed index bit.
            if (decodeMin != 0 || decodeMax != maxValue * 256)
            {
                if (maxValue is 1)
                {
                    for (var i = 0; i < imageStream.Strips.Length; i++)
                    {
                        for (var j = 0; j < imageStream.Strips[i].Length; j++)
                        {
                            imageStream.Strips[i][j] = (byte)~imageStream.Strips[i][j];
                        }
                    }

                    return;
                }

                for (var i = 0; i < imageStream.Strips.Length; i++)
                {
                    for (var j = 0; j < imageStream.Strips[i].Length; j++)
                    {
                        // Maps each byte v to (offset + ((v << 8) * scale >> 8)) >> 8. With
                        // maxValue 15 and decode [15, 0], offset is 3840 and scale is -256, so v =
                        // 3 gives (3840 - 768) >> 8 = 12, that is 15 - 3.
                        imageStream.Strips[i][j] = (byte)((offset + (((imageStream.Strips[i][j] << 8) * scale) >> 8)) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// The per-component ranges are turned into byte units: a minimum and a span, both
        /// multiplied by 255. For decode [1, 0], the minimum is 255 and the span is -255.
        /// </summary>
        private static void ApplyDecode(PdfImageStream imageStream, double[] decode, int colorComponentCount)
        {
            var cmin = new int[32];
            var colorResolve = new int[32];
            var checkMin = false;
            for (var i = 0; i < colorComponentCount; i++)
            {
                var min = (int)(decode[i * 2] * 255);
                var max = (int)(decode[(i * 2) + 1] * 255);
                cmin[i] = min;
                colorResolve[i] = max - min;
                checkMin = checkMin || (min is not 0) || (max is not 255);
            }

            // return if we don't need to modify image colors
            if (checkMin is false)
            {
                return;
            }

            var restorePosition = imageStream.Position;

            var restoreJp = 0;
            // Components cycle every colorComponentCount bytes. Each byte becomes its component's
            // minimum plus the result of ActivityFactory.BatchBuildLine on the byte and the span,
            // capped at 255, and is written back at the same position. The stream's position is
            // restored at the end.
            while (imageStream.Peek() != -1)
            {
                for (var i = 0; i < colorComponentCount; i++)
                {
                    restoreJp = imageStream.Peek();
                    restoreJp = cmin[i] + MivaFen.Xamarin.iOS.ActivityFactory.BatchBuildLine(restoreJp, colorResolve[i]);
                    if (restoreJp > 255)
                    {
                        restoreJp = 255;
                    }

                    imageStream.WriteByte((byte)restoreJp);
                }
            }

            imageStream.Position = restorePosition;
        }

        /// <summary>
        /// Allocates three bytes per pixel and rewinds the image object's own internal stream
        /// before handing it to AspectManager. As a result, that stream's position moves and is not
        /// restored.
        /// </summary>
        private static PdfImageStream DecodeRgbJpeg(PdfCosStream imageObject, int width, int height)
        {
            var imageData = new PdfImageStream(width * 3, height);
            imageObject.InternalStream.Position = 0;
            var reader = new MivaFen.Xamarin.iOS.AspectManager(imageObject)
            {
                DeleteAddin = false
            };
            reader.SplitBookmark(imageObject.InternalStream, imageData, true, false);
            return imageData;
        }

        /// <summary>
        /// All four conditions must hold: BitsPerComponent is exactly 8 (a missing value reads as 0
        /// and fails), the ColorSpace name equals one of two names from
        /// SelectionResolver.NavigateProcess, and there is no Decode array. The filter must also be
        /// a single name, given bare or as a one-element array, that equals another such name.
        /// </summary>
        private static bool IsDctRgbImage(PdfCosStream imageObject)
        {
            var bitsPerComponentValue = imageObject.ListActivator(PdfNames.BitsPerComponent, 0);
            var colorSpaceName = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, string.Empty);
            var filterArray = imageObject[PdfNames.Filter] as PdfCosArray;
            var decodeArray = imageObject[PdfNames.Decode] as PdfCosArray;
            bool hasDctDecodeFilterValue = false;

            if (filterArray is null)
            {
                var filterName = imageObject[PdfNames.Filter] as PdfCosName;
                if (filterName is not null)
                {
                    // A bare filter name is wrapped in an array, so that single names and
                    // one-element arrays go through the same length check.
                    filterArray = new PdfCosArray();
                    filterArray.Add(filterName);
                }
            }

            if (filterArray is not null)
            {
                if (filterArray.Length is 1)
                {
                    hasDctDecodeFilterValue = (filterArray[0] as PdfCosName).Value == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(27269);
                }
            }

            var noDecodeArray = decodeArray is null;

            return (bitsPerComponentValue == 8)
                && ((colorSpaceName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(15597))
                   || (colorSpaceName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(15618)))
                && hasDctDecodeFilterValue
                && noDecodeArray;
        }

        /// <summary>
        /// Chooses the conversion by color space. A missing color space counts as gray, and
        /// ICCBased spaces are unwrapped to their alternates, repeatedly if needed. Each branch
        /// leaves 8-bit RGB, RGBA or palette data, or sets the image to null for unsupported cases.
        /// Masks are written into the alpha channel last, which only works if the branch produced
        /// four bytes per pixel whenever hasMask is true.
        /// </summary>
        private static PdfVisualImage ConvertForNextGenEngine(PdfVisualImage image, bool swapRedBlue, bool nativeEngine, bool alignStride, bool force32Bit)
        {
            var chromaKeyMask = image.ChromaKeyMask;
            // A mask image or a color key both count as a mask. Palette branches below may clear
            // the flag once they have stored the transparency in the palette instead.
            var hasMask = (image.Mask is not null) || (chromaKeyMask is not null);
            byte[] palette = null;
            var vimColorSpace = image.ColorSpace;
            if (vimColorSpace is null)
            {
                vimColorSpace = PdfGrayColorSpace.Instance;
            }

            var colorSpaceType = vimColorSpace.Type;

            while (colorSpaceType is PdfColorSpaceType.IccBased)
            {
                vimColorSpace = (vimColorSpace as PdfIccColorSpace).AlternateColorSpace;
                colorSpaceType = vimColorSpace.Type;
            }

            switch (colorSpaceType)
            {
                case PdfColorSpaceType.Rgb:
                case PdfColorSpaceType.CalRgb:
                    const bool isRgbX = false;
                    switch (image.BitsPerComponent)
                    {
                        // 16-bit samples are first narrowed to 8 bits. Red and blue are swapped at
                        // that step only when no RGBA conversion follows, because
                        // ConvertRgb8ToRgba swaps them itself and a second swap would undo the
                        // first.
                        case 16:
                            image = ConvertRgb16ToRgb8(image, swapRedBlue && hasMask is false, alignStride);
                            if (hasMask)
                            {
                                image = ConvertRgb8ToRgba(image, swapRedBlue);
                            }

                            break;
                        case 8:
                            // With a mask, or when 32-bit output is forced, alpha is added.
                            // Otherwise rows are padded to four bytes when alignment was
                            // requested.
                            if ((force32Bit || hasMask) && isRgbX is false)
                            {
                                image = ConvertRgb8ToRgba(image, swapRedBlue);
                            }
                            else if (alignStride)
                            {
                                image = AlignRgb8Stride(image, swapRedBlue);
                            }

                            break;
                        case 4:
                            // Alignment is requested only when no RGBA step follows, because
                            // ConvertRgb8ToRgba walks the data as tightly packed three-byte
                            // pixels.
                            image = ConvertRgb4ToRgb8(image, swapRedBlue && hasMask is false, alignStride && hasMask is false);
                            if (hasMask)
                            {
                                image = ConvertRgb8ToRgba(image, swapRedBlue);
                            }

                            break;
                        case 1:
                            image = ConvertRgb1ToRgb8(image, swapRedBlue && hasMask is false, alignStride && hasMask is false);
                            if (hasMask)
                            {
                                image = ConvertRgb8ToRgba(image, swapRedBlue);
                            }

                            break;
                        default:
                            image = null;
                            break;
                    }

                    break;
                case PdfColorSpaceType.Cmyk:
                    // Only 8-bit CMYK is handled; every other depth gives a null image. Alpha is
                    // added when there is a mask or when 32-bit output is forced.
                    if (image.BitsPerComponent is 8)
                    {
                        image = ConvertCmyk8ToRgb(image, hasMask || force32Bit, swapRedBlue, alignStride);

                        // convert color key mask to rgb color key mask
                        if (chromaKeyMask is not null && chromaKeyMask.Length is 8)
                        {
                            var colorKeyMaskRgb = new int[6];
                            var color = new double[4];
                            double r = 0;
                            double g = 0;
                            double b = 0;
                            color[0] = chromaKeyMask[0] / 255.0;
                            color[1] = chromaKeyMask[1] / 255.0;
                            color[2] = chromaKeyMask[2] / 255.0;
                            color[3] = chromaKeyMask[3] / 255.0;
                            PdfColorUtility.ConvertCmykToRgb(color, 0, ref r, ref g, ref b);
                            colorKeyMaskRgb[0] = (int)((r * 255) + 0.5);
                            colorKeyMaskRgb[1] = (int)((g * 255) + 0.5);
                            colorKeyMaskRgb[2] = (int)((b * 255) + 0.5);
                            color[0] = chromaKeyMask[4] / 255.0;
                            color[1] = chromaKeyMask[5] / 255.0;
                            color[2] = chromaKeyMask[6] / 255.0;
                            color[3] = chromaKeyMask[7] / 255.0;
                            PdfColorUtility.ConvertCmykToRgb(color, 0, ref r, ref g, ref b);
                            colorKeyMaskRgb[3] = (int)((r * 255) + 0.5);
                            colorKeyMaskRgb[4] = (int)((g * 255) + 0.5);
                            colorKeyMaskRgb[5] = (int)((b * 255) + 0.5);
                            chromaKeyMask = colorKeyMaskRgb;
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
                            // The 1-bit palette holds two opaque RGBA entries, black then white,
                            // four bytes each.
                            palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                            // Key bounds above 1 are clamped, and the palette entries they name
                            // get alpha 0. The key is then dropped because the palette carries the
                            // transparency; for example, a key of [1, 1] makes white transparent.
                            if (chromaKeyMask is not null)
                            {
                                if (chromaKeyMask[0] > 1)
                                {
                                    chromaKeyMask[0] = 1;
                                }

                                if (chromaKeyMask[1] > 1)
                                {
                                    chromaKeyMask[1] = 1;
                                }

                                palette[(4 * chromaKeyMask[0]) + 3] = 0;
                                palette[(4 * chromaKeyMask[1]) + 3] = 0;
                                chromaKeyMask = null;
                            }

                            // The image is expanded to RGBA only when a real mask image exists.
                            // For a color key alone it stays palette-indexed, with the
                            // transparency stored in the palette.
                            if (hasMask && (image.Mask is not null))
                            {
                                image = ExpandPalette1ToRgba(image, palette);
                            }
                            else
                            {
                                image.Palette = palette;
                                if (alignStride)
                                {
                                    image = AlignPaletteStride(image);
                                }
                            }

                            break;
                        case 2:
                            // The four gray levels are i * 85 for i from 0 to 3, all opaque.
                            palette = new byte[] { 0, 0, 0, 255, 85, 85, 85, 255, 170, 170, 170, 255, 255, 255, 255, 255 };
                            if (hasMask && (image.Mask is not null))
                            {
                                image = ExpandPalette2ToRgba(image, palette);
                            }
                            else
                            {
                                image.Palette = palette;
                                if (alignStride)
                                {
                                    image = AlignPaletteStride(image);
                                }
                            }

                            break;
                        case 4:
                            // The sixteen gray levels are i * 17, so index 15 maps to 255.
                            palette = new byte[] { 0, 0, 0, 255, 17, 17, 17, 255, 34, 34, 34, 255, 51, 51, 51, 255, 68, 68, 68, 255, 85, 85, 85, 255, 102, 102, 102, 255, 119, 119, 119, 255, 136, 136, 136, 255, 153, 153, 153, 255, 170, 170, 170, 255, 187, 187, 187, 255, 204, 204, 204, 255, 221, 221, 221, 255, 238, 238, 238, 255, 255, 255, 255, 255 };
                            if (hasMask && (image.Mask is not null))
                            {
                                image = ExpandPalette4ToRgba(image, palette);
                            }
                            else
                            {
                                image.Palette = palette;
                                if (alignStride)
                                {
                                    image = AlignPaletteStride(image);
                                }
                            }

                            break;
                        case 8:
                        case 16:
                            // 16-bit gray is narrowed to 8 bits first, so both depths then share
                            // the 256-entry identity ramp built below.
                            if (image.BitsPerComponent is 16)
                            {
                                image = ConvertGray16ToGray8(image, alignStride);
                            }

                            palette = new byte[1024];
                            var r = 0;
                            for (var i = 0; i < 256; i++)
                            {
                                r = i * 4;
                                palette[r] = palette[r + 1] = palette[r + 2] = (byte)i;
                                palette[r + 3] = 255;
                            }

                            if (hasMask)
                            {
                                image = ExpandPalette8ToRgba(image, palette);

                                // update color key mask for gray color space
                                if (chromaKeyMask is not null)
                                {
                                    // With a mask, the image is expanded to RGBA. Each of the two
                                    // gray key values is repeated three times to form the
                                    // six-entry key used on RGBA pixels.
                                    chromaKeyMask = new int[] { chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[1], chromaKeyMask[1] };
                                }
                            }
                            else
                            {
                                image.Palette = palette;
                                if (alignStride)
                                {
                                    image = AlignPaletteStride(image);
                                }
                            }

                            break;
                        default:
                            image = null;
                            break;
                    }

                    break;
                case PdfColorSpaceType.Indexed:
                    var hasKeyMask = chromaKeyMask is not null;
                    if (hasKeyMask is false)
                    {
                        // Without a key, the range [256, 256] is used, which no index from 0 to
                        // 255 can fall into, so every palette entry stays opaque.
                        chromaKeyMask = new int[] { 256, 256 };
                    }

                    var maskIndex = 0;
                    PdfIndexedColorSpace indexedColorSpace = (PdfIndexedColorSpace)vimColorSpace;
                    indexedColorSpace.Init();
                    var paletteRgb = indexedColorSpace.RgbColorTable;
                    var paletteIndex = 0;
                    var colorCount = indexedColorSpace.ColorCount;
                    // The palette holds at most 256 colors and never more than the RGB table
                    // provides. For example, ColorCount 300 with a 600-byte table gives min(256,
                    // min(300, 200)) = 200 entries. The unused entries of the 1024-byte palette
                    // stay zero.
                    colorCount = System.Math.Min(256, System.Math.Min(colorCount, paletteRgb.Length / 3));
                    palette = new byte[1024];
                    colorCount *= 4;
                    for (var i = 0; i < colorCount; i += 4)
                    {
                        System.Buffer.BlockCopy(paletteRgb, paletteIndex, palette, i, 3);

                        // Indexes inside the key range get alpha 0, so transparency from a color
                        // key is kept in the palette rather than in a separate pass.
                        palette[i + 3] = (maskIndex >= chromaKeyMask[0]) && (maskIndex <= chromaKeyMask[1]) ? (byte)0 : (byte)255;
                        paletteIndex += 3;
                        maskIndex++;
                    }

                    // The image is expanded to RGBA only when a mask image exists and there is no
                    // color key. Red and blue are swapped in the palette first, so every expanded
                    // pixel comes out already swapped.
                    if (hasMask && (hasKeyMask is false))
                    {
                        if (swapRedBlue)
                        {
                            // swap red and blue for apple next gen engine
                            var colorsCount = palette.Length / 4;
                            for (var i = 0; i < colorsCount * 4; i += 4)
                            {
                                var t = palette[i + 0];
                                palette[i + 0] = palette[i + 2];
                                palette[i + 2] = t;
                            }
                        }

                        // 3-bit data and depths other than 1, 2, 4 or 8 are left packed, even
                        // though the mask stage that follows writes into four-byte pixels.
                        switch (image.BitsPerComponent)
                        {
                            case 3:
                                break;
                            case 1:
                                image = ExpandPalette1ToRgba(image, palette);
                                break;
                            case 2:
                                image = ExpandPalette2ToRgba(image, palette);
                                break;
                            case 4:
                                image = ExpandPalette4ToRgba(image, palette);
                                break;
                            case 8:
                                image = ExpandPalette8ToRgba(image, palette);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // In palette mode, the key is already stored in palette alpha, so both the
                        // key and the mask flag are cleared, and the mask stage at the end is
                        // skipped.
                        image.ChromaKeyMask = null;
                        hasMask = false;
                        image.Palette = palette;
                        if (alignStride)
                        {
                            image = AlignPaletteStride(image);
                        }
                    }

                    break;
                case PdfColorSpaceType.Separation:
                    // The palette is built by converting tints through the Separation space: 1 bit
                    // gives tints 0 and 1, 8 bits gives i / 255, and 2 or 4 bits give i / (levels
                    // - 1). For 2 bits that is 0, 1/3, 2/3 and 1. Other depths leave the palette
                    // null.
                    var sepColorSpace = vimColorSpace as PdfSeparationColorSpace;
                    var point = new double[1];
                    switch (image.BitsPerComponent)
                    {
                        case 1:
                            palette = new byte[8];

                            point[0] = 0.0;
                            sepColorSpace.ConvertToRgb(point, 0, palette, 0);
                            palette[3] = 255;
                            point[0] = 1.0;
                            sepColorSpace.ConvertToRgb(point, 0, palette, 4);
                            palette[7] = 255;
                            break;
                        case 8:
                            palette = new byte[256 * 4];
                            for (var i = 0; i < 256; i++)
                            {
                                point[0] = i / 255.0;
                                sepColorSpace.ConvertToRgb(point, 0, palette, i * 4);
                                palette[(i * 4) + 3] = 255;
                            }

                            break;
                        case 2:
                        case 4:
                            var levels = 1 << image.BitsPerComponent;
                            palette = new byte[levels * 4];
                            for (var i = 0; i < levels; i++)
                            {
                                point[0] = i / (double)(levels - 1);
                                sepColorSpace.ConvertToRgb(point, 0, palette, i * 4);
                                palette[(i * 4) + 3] = 255;
                            }

                            break;
                    }

                    // With a mask, depths other than 1, 2 and 4 take the 8-bit expansion path.
                    if (hasMask)
                    {
                        switch (image.BitsPerComponent)
                        {
                            case 1:
                                image = ExpandPalette1ToRgba(image, palette);
                                break;
                            case 2:
                                image = ExpandPalette2ToRgba(image, palette);
                                break;
                            case 4:
                                image = ExpandPalette4ToRgba(image, palette);
                                break;
                            default:
                                image = ExpandPalette8ToRgba(image, palette);
                                break;
                        }
                    }
                    else
                    {
                        image.Palette = palette;
                        if (alignStride)
                        {
                            image = AlignPaletteStride(image);
                        }
                    }

                    break;
                case PdfColorSpaceType.DeviceN:
                    var devNColorSpace = vimColorSpace as PdfDeviceNColorSpace;
                    var input1 = new double[devNColorSpace.ColorComponentCount];
                    palette = new byte[256 * 4];

                    // A single-component DeviceN space is handled like a tint: a 256-entry palette
                    // from i / 255, then either RGBA expansion or palette mode.
                    if (devNColorSpace.ColorComponentCount is 1)
                    {
                        for (var i = 0; i < 256; i++)
                        {
                            input1[0] = i / 255.0;
                            devNColorSpace.ConvertToRgb(input1, 0, palette, i * 4);
                            palette[(i * 4) + 3] = 255;
                        }

                        if (hasMask)
                        {
                            image = ExpandPalette8ToRgba(image, palette);
                        }
                        else
                        {
                            image.Palette = palette;
                            if (alignStride)
                            {
                                image = AlignPaletteStride(image);
                            }
                        }
                    }
                    else
                    {
                        // With several components, every pixel is converted directly. Its input
                        // starts at (y * width + x) * cpp in the first strip, and its output,
                        // three bytes or four with alpha, starts at (y * width + x) *
                        // bytesPerPixel. For x = 2, y = 3, width 10 and cpp 4, both offsets are
                        // 128 when writing RGBA.
                        devNColorSpace.PrepareForImageColorConversion();
                        var width = image.Width;
                        var height = image.Height;
                        var samples = (image.ImageStream as PdfImageStream).Strips[0];
                        var bytesPerPixel = hasMask ? 4 : 3;
                        var convertedImageData = new byte[width * height * bytesPerPixel];
                        var cpp = devNColorSpace.ColorComponentCount;
                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 0; x < width; x++)
                            {
                                var samplesIndex = (y * width + x) * cpp;
                                // The last byte of the pixel is set to 255 before conversion. With
                                // four bytes per pixel, this leaves an opaque alpha for the mask
                                // stage to overwrite.
                                convertedImageData[(y * width + x) * bytesPerPixel + bytesPerPixel - 1] = 255;
                                devNColorSpace.ConvertImageSamplesToRgb(samples, samplesIndex, cpp, convertedImageData, (y * width + x) * bytesPerPixel);
                                if (swapRedBlue)
                                {
                                    var pixelIndex = (y * width + x) * bytesPerPixel;
                                    var swapTemp = convertedImageData[pixelIndex];
                                    convertedImageData[pixelIndex] = convertedImageData[pixelIndex + 2];
                                    convertedImageData[pixelIndex + 2] = swapTemp;
                                }
                            }
                        }

                        (image.ImageStream as PdfImageStream).Strips[0] = convertedImageData;
                        // Padding is added afterwards and only without alpha. Red and blue were
                        // already swapped per pixel, so false is passed to avoid swapping them
                        // again.
                        if (alignStride && hasMask is false)
                        {
                            image = AlignRgb8Stride(image, false);
                        }
                    }

                    break;
                case PdfColorSpaceType.Lab:
                    // Only 8-bit Lab is converted; other depths give a null image.
                    if (image.BitsPerComponent is 8)
                    {
                        image = ConvertLab8ToRgb(image, hasMask || force32Bit, swapRedBlue, alignStride);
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

            // A mask image with pixel data takes priority over a color key. 1-bit masks are
            // treated as stencils and 8-bit masks as soft masks; 16-bit masks are narrowed to 8
            // bits first. Other depths are left unapplied.
            if (hasMask && image is not null)
            {
                if (image.Mask is not null && image.Mask.ImageStream is not null)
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
                        default:
                            break;
                    }
                }
                else if (chromaKeyMask is not null)
                {
                    image = ApplyColorKeyMask(image, chromaKeyMask);
                }
            }

            return image;
        }

        /// <summary>
        /// Copies each three-byte pixel into a new four-byte pixel with alpha 255, so a 2 by 1
        /// image of 6 bytes becomes 8 bytes. The input must be tightly packed, since it is read in
        /// steps of three across the whole strip.
        /// </summary>
        private static PdfVisualImage ConvertRgb8ToRgba(PdfVisualImage image, bool swapRedBlue)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var rgbData = imageData.Strips[0];
            var rgbaData = new byte[image.Width * image.Height * 4];
            var rgbaIndex = 0;
            for (var i = 0; i < rgbData.Length; i += 3)
            {
                System.Buffer.BlockCopy(rgbData, i, rgbaData, rgbaIndex, 3);
                rgbaData[rgbaIndex + 3] = 255;
                rgbaIndex += 4;
            }

            imageData.Strips[0] = rgbaData;

            // change red with blue for apple
            if (swapRedBlue)
            {
                for (var i = 0; i < rgbaData.Length; i += 4)
                {
                    var t = rgbaData[i + 0];
                    rgbaData[i + 0] = rgbaData[i + 2];
                    rgbaData[i + 2] = t;
                }
            }

            return image;
        }

        /// <summary>
        /// Keeps the first byte of each two-byte sample. Width 3 gives 18 source bytes per row and
        /// 9 destination bytes, or 12 when rows are padded to a multiple of four. The bit depth is
        /// then set to 8, so later steps treat the data as 8-bit.
        /// </summary>
        private static PdfVisualImage ConvertRgb16ToRgb8(PdfVisualImage image, bool swapRedBlue, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var sourceStride = image.Width * 6;
            var destinationStride = image.Width * 3;
            if (alignStride)
            {
                destinationStride = (destinationStride + 3) / 4 * 4;
            }

            var newData = new byte[destinationStride * image.Height];
            var aIndex = 0;
            for (var h = 0; h < image.Height; h++)
            {
                for (var w = 0; w < image.Width; w++)
                {
                    aIndex = (h * sourceStride) + (6 * w);
                    var index = (h * destinationStride) + (3 * w);
                    newData[index] = data[aIndex];
                    newData[index + 1] = data[aIndex + 2];
                    newData[index + 2] = data[aIndex + 4];
                }
            }

            imageData.Strips[0] = newData;
            image.BitsPerComponent = 8;

            // change red with blue for apple
            if (swapRedBlue)
            {
                for (var h = 0; h < image.Height; h++)
                {
                    for (var w = 0; w < image.Width; w++)
                    {
                        var index = (h * destinationStride) + (3 * w);
                        var t = newData[index];
                        newData[index] = newData[index + 2];
                        newData[index + 2] = t;
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Samples are 4-bit nibbles packed across bytes, and rows are padded to whole bytes. Width
        /// 3 has 9 nibbles and therefore (9 + 1) / 2 = 5 bytes per row. Each nibble is multiplied
        /// by 17, so 15 becomes 255.
        /// </summary>
        private static PdfVisualImage ConvertRgb4ToRgb8(PdfVisualImage image, bool swapRedBlue, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var sourceStride = (image.Width * 3 + 1) / 2;
            var destinationStride = image.Width * 3;
            if (alignStride)
            {
                destinationStride = (destinationStride + 3) / 4 * 4;
            }

            var newData = new byte[destinationStride * image.Height];
            var rr = 0;
            var index = 0;
            var first = false;
            byte r;
            byte g;
            byte b;
            for (var y = 0; y < image.Height; y++)
            {
                rr = 0;
                first = false;
                for (var x = 0; x < image.Width; x++)
                {
                    // Pixels alternate between two nibble phases. An even pixel uses both nibbles
                    // of byte rr and the high nibble of rr + 1, and moves rr forward by one. An
                    // odd pixel uses the low nibble of rr and both nibbles of rr + 1, and moves rr
                    // forward by two. Pixel 0 therefore uses bytes 0 and 1, and pixel 1 uses bytes
                    // 1 and 2.
                    if (first)
                    {
                        r = (byte)((data[(y * sourceStride) + rr] & 15) * 17);
                        g = (byte)(((data[(y * sourceStride) + rr + 1] >> 4) & 15) * 17);
                        b = (byte)((data[(y * sourceStride) + rr + 1] & 15) * 17);
                        rr++;
                    }
                    else
                    {
                        r = (byte)(((data[(y * sourceStride) + rr] >> 4) & 15) * 17);
                        g = (byte)((data[(y * sourceStride) + rr] & 15) * 17);
                        b = (byte)(((data[(y * sourceStride) + rr + 1] >> 4) & 15) * 17);
                    }

                    rr++;
                    first = first is false;
                    index = (y * destinationStride) + (3 * x);
                    newData[index] = r;
                    newData[index + 1] = g;
                    newData[index + 2] = b;
                }
            }

            imageData.Strips[0] = newData;
            if (swapRedBlue)
            {
                for (var h = 0; h < image.Height; h++)
                {
                    for (var w = 0; w < image.Width; w++)
                    {
                        index = (h * destinationStride) + (3 * w);
                        var t = newData[index];
                        newData[index] = newData[index + 2];
                        newData[index + 2] = t;
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Reads three one-bit samples per pixel and maps 1 to 255 and 0 to 0. The reader is set up
        /// again at the start of every row, before that row's pixels are read.
        /// </summary>
        private static PdfVisualImage ConvertRgb1ToRgb8(PdfVisualImage image, bool swapRedBlue, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var destinationStride = image.Width * 3;
            if (alignStride)
            {
                destinationStride = (destinationStride + 3) / 4 * 4;
            }

            var newData = new byte[destinationStride * image.Height];
            var index = 0;
            byte r;
            byte g;
            byte b;
            var reader = new BitStreamReader(new PdfMemoryStream(imageData.Strips[0]));
            for (var y = 0; y < image.Height; y++)
            {
                reader.Init();
                for (var x = 0; x < image.Width; x++)
                {
                    r = (byte)(reader.ReadBits(1) * 255);
                    g = (byte)(reader.ReadBits(1) * 255);
                    b = (byte)(reader.ReadBits(1) * 255);
                    index = (y * destinationStride) + (3 * x);
                    newData[index] = r;
                    newData[index + 1] = g;
                    newData[index + 2] = b;
                }
            }

            imageData.Strips[0] = newData;
            if (swapRedBlue)
            {
                byte t;
                for (var h = 0; h < image.Height; h++)
                {
                    for (var w = 0; w < image.Width; w++)
                    {
                        index = (h * destinationStride) + (3 * w);
                        t = newData[index];
                        newData[index] = newData[index + 2];
                        newData[index + 2] = t;
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Pads each row of tightly packed RGB to a multiple of four bytes. Width 5 gives 15 bytes,
        /// padded to 16. When the width is a multiple of four the data is left as it is. The
        /// optional red-blue swap walks only the real pixel bytes of each row, never the padding.
        /// </summary>
        private static PdfVisualImage AlignRgb8Stride(PdfVisualImage image, bool swapRedBlue)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var stride = (image.Width * 3 + 3) / 4 * 4;
            var stride3 = image.Width * 3;
            if (stride != stride3)
            {
                var data = imageData.Strips[0];
                var newData = new byte[stride * image.Height];
                for (var h = 0; h < image.Height; h++)
                {
                    System.Buffer.BlockCopy(data, h * stride3, newData, h * stride, stride3);
                }

                imageData.Strips[0] = newData;
            }

            if (swapRedBlue)
            {
                var data = imageData.Strips[0];
                int k;
                for (var i = 0; i < image.Height; i++)
                {
                    for (var j = 0; j < stride3; j += 3)
                    {
                        k = (i * stride) + j;
                        var t = data[k];
                        data[k] = data[k + 2];
                        data[k + 2] = t;
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Keeps the first byte of each two-byte gray sample, optionally pads rows to four bytes,
        /// and sets the bit depth to 8.
        /// </summary>
        private static PdfVisualImage ConvertGray16ToGray8(PdfVisualImage image, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var sourceStride = image.Width * 2;
            var destinationStride = image.Width;
            if (alignStride)
            {
                destinationStride = (destinationStride + 3) / 4 * 4;
            }

            var newData = new byte[destinationStride * image.Height];
            var index = 0;
            for (var i = 0; i < image.Height; i++)
            {
                for (var j = 0; j < image.Width; j++)
                {
                    index = (i * sourceStride) + (2 * j);
                    var nindex = (i * destinationStride) + j;
                    newData[nindex] = data[index];
                }
            }

            imageData.Strips[0] = newData;
            image.BitsPerComponent = 8;
            return image;
        }

        /// <summary>
        /// Each row is packed with the most significant bit first and padded to whole bytes, and
        /// each pixel copies its four-byte palette entry. For width 10 the row size is 2 bytes, and
        /// pixel 9 is read from byte 1, shifted right by 6.
        /// </summary>
        private static PdfVisualImage ExpandPalette1ToRgba(PdfVisualImage image, byte[] palette)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var newData = new byte[image.Width * image.Height * 4];
            var sourceStride = (image.Width + 7) / 8;
            var index = 0;
            for (var h = 0; h < image.Height; h++)
            {
                for (var w = 0; w < image.Width; w++)
                {
                    index = (((data[(h * sourceStride) + (w / 8)] >> (7 - (w % 8))) & 1) is 0) ? 0 : 1;
                    System.Buffer.BlockCopy(palette, 4 * index, newData, 4 * ((h * image.Width) + w), 4);
                }
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// Four 2-bit indexes per byte, the leftmost pixel in the top two bits. Pixel w % 4 = 1,
        /// for example, is shifted right by 4 and masked with 3.
        /// </summary>
        private static PdfVisualImage ExpandPalette2ToRgba(PdfVisualImage image, byte[] palette)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var newData = new byte[image.Width * image.Height * 4];
            var sourceStride = (image.Width + 3) / 4;
            var index = 0;
            for (var h = 0; h < image.Height; h++)
            {
                for (var w = 0; w < image.Width; w++)
                {
                    index = (data[(h * sourceStride) + (w / 4)] >> (6 - (2 * (w % 4)))) & 3;
                    System.Buffer.BlockCopy(palette, 4 * index, newData, 4 * ((h * image.Width) + w), 4);
                }
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// Two 4-bit indexes per byte, the high nibble for even pixels and the low nibble for odd
        /// pixels.
        /// </summary>
        private static PdfVisualImage ExpandPalette4ToRgba(PdfVisualImage image, byte[] palette)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var newData = new byte[image.Width * image.Height * 4];
            var sourceStride = (image.Width + 1) / 2;
            var index = 0;
            for (var h = 0; h < image.Height; h++)
            {
                for (var w = 0; w < image.Width; w++)
                {
                    index = (data[(h * sourceStride) + (w / 2)] >> (4 - (4 * (w % 2)))) & 15;
                    System.Buffer.BlockCopy(palette, 4 * index, newData, 4 * ((h * image.Width) + w), 4);
                }
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// One index byte per pixel, each replaced by its four-byte palette entry. The output size
        /// assumes the input holds exactly width times height bytes.
        /// </summary>
        private static PdfVisualImage ExpandPalette8ToRgba(PdfVisualImage image, byte[] palette)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var newData = new byte[image.Width * image.Height * 4];
            for (var i = 0; i < data.Length; i++)
            {
                System.Buffer.BlockCopy(palette, 4 * data[i], newData, 4 * i, 4);
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// Works out the packed row size for the bit depth and pads it to a multiple of four. At 1
        /// bit, width 20 gives 3 bytes, padded to 4. The data is left unchanged when the size is
        /// already a multiple of four.
        /// </summary>
        private static PdfVisualImage AlignPaletteStride(PdfVisualImage image)
        {
            var sourceStride = 0;
            var destinationStride = 0;
            switch (image.BitsPerComponent)
            {
                case 8:
                    sourceStride = image.Width;
                    break;
                case 4:
                    sourceStride = (image.Width + 1) / 2;
                    break;
                case 2:
                    sourceStride = (image.Width + 3) / 4;
                    break;
                case 1:
                    sourceStride = (image.Width + 7) / 8;
                    break;
                case 3:
                    break;
            }

            destinationStride = (sourceStride + 3) / 4 * 4;
            if (sourceStride != destinationStride)
            {
                var imageData = image.ImageStream as PdfImageStream;
                var data = imageData.Strips[0];
                var newData = new byte[destinationStride * image.Height];
                for (var i = 0; i < image.Height; i++)
                {
                    System.Buffer.BlockCopy(data, i * sourceStride, newData, i * destinationStride, sourceStride);
                }

                imageData.Strips[0] = newData;
            }

            return image;
        }

        private static PdfVisualImage ConvertCalRgbToRgb(PdfVisualImage image, bool addAlpha, bool swapRedBlue, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var width = image.Width;
            var height = image.Height;
            var pixelComponents = addAlpha ? 4 : 3;
            var clr = new byte[pixelComponents];
            if (addAlpha)
            {
                clr[3] = 255;
            }

            var stride = width * pixelComponents;
            if (alignStride && (addAlpha is false))
            {
                stride = (width * 3 + 3) / 4 * 4;
            }

            var newData = new byte[stride * height];
            var stride3 = width * 3;
            int index = 0, newIndex;
            var data = imageData.Strips[0];
            var source = new double[3];
            PdfCalRgbColorSpace cs = new PdfCalRgbColorSpace();
            for (var h = 0; h < height; h++)
            {
                index = h * stride3;
                newIndex = h * stride;
                int i = 0, j = 0;
                while (i < stride3)
                {
                    source[0] = data[index + i] / 255.0;
                    source[1] = data[index + i + 1] / 255.0;
                    source[2] = data[index + i + 2] / 255.0;
                    cs.ConvertToRgb(source, 0, clr, 0);
                    System.Buffer.BlockCopy(clr, 0, newData, newIndex + j, pixelComponents);
                    i += 3;
                    j += pixelComponents;
                }
            }

            // change red with blue for apple
            if (swapRedBlue)
            {
                int ind;
                byte r;
                var stride4 = width * pixelComponents;
                for (var h = 0; h < height; h++)
                {
                    newIndex = h * stride;
                    var i = 0;
                    while (i < stride4)
                    {
                        ind = newIndex + i;
                        r = newData[ind];
                        newData[ind] = newData[ind + 2];
                        newData[ind + 2] = r;
                        i += pixelComponents;
                    }
                }
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// Each four-byte CMYK pixel is scaled to 0..1, converted by PdfColorUtility, and rounded
        /// to bytes by adding 0.5 before truncating. Rows are padded to four bytes only when no
        /// alpha is added, because four-byte pixels are already aligned.
        /// </summary>
        private static PdfVisualImage ConvertCmyk8ToRgb(PdfVisualImage image, bool addAlpha, bool swapRedBlue, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var width = image.Width;
            var height = image.Height;
            var pixelComponents = addAlpha ? 4 : 3;
            var clr = new byte[pixelComponents];
            if (addAlpha)
            {
                clr[3] = 255;
            }

            var stride = width * pixelComponents;
            if (alignStride && (addAlpha is false))
            {
                stride = (width * 3 + 3) / 4 * 4;
            }

            var newData = new byte[stride * height];
            var stride4 = width * 4;
            int index = 0, newIndex;
            var data = imageData.Strips[0];
            var source = new double[4];
            double r = 0;
            double g = 0;
            double b = 0;
            for (var h = 0; h < height; h++)
            {
                index = h * stride4;
                newIndex = h * stride;
                int i = 0, j = 0;
                while (i < stride4)
                {
                    source[0] = data[index + i] / 255.0;
                    source[1] = data[index + i + 1] / 255.0;
                    source[2] = data[index + i + 2] / 255.0;
                    source[3] = data[index + i + 3] / 255.0;
                    PdfColorUtility.ConvertCmykToRgb(source, 0, ref r, ref g, ref b);
                    clr[0] = (byte)((r * 255) + 0.5);
                    clr[1] = (byte)((g * 255) + 0.5);
                    clr[2] = (byte)((b * 255) + 0.5);
                    System.Buffer.BlockCopy(clr, 0, newData, newIndex + j, pixelComponents);
                    i += 4;
                    j += pixelComponents;
                }
            }

            // change red with blue for apple
            if (swapRedBlue)
            {
                int ind;
                byte r1;
                var stride4r = width * pixelComponents;
                for (var h = 0; h < height; h++)
                {
                    newIndex = h * stride;
                    var i = 0;
                    while (i < stride4r)
                    {
                        ind = newIndex + i;
                        r1 = newData[ind];
                        newData[ind] = newData[ind + 2];
                        newData[ind + 2] = r1;
                        i += pixelComponents;
                    }
                }
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// The first byte is scaled to 0..100 for L, and the other two are shifted by -128, so
        /// bytes (255, 128, 128) become (100, 0, 0) before conversion.
        /// </summary>
        private static PdfVisualImage ConvertLab8ToRgb(PdfVisualImage image, bool addAlpha, bool swapRedBlue, bool alignStride)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var width = image.Width;
            var height = image.Height;
            var pixelComponents = addAlpha ? 4 : 3;
            var clr = new byte[pixelComponents];
            if (addAlpha)
            {
                clr[3] = 255;
            }

            var stride = width * pixelComponents;
            if (alignStride)
            {
                if (addAlpha is false)
                {
                    stride = (width * 3 + 3) / 4 * 4;
                }
            }

            var newData = new byte[stride * height];
            var stride3 = width * 3;
            int index = 0, newIndex;
            var data = imageData.Strips[0];
            var source = new double[3];
            PdfLabColorSpace cs = new PdfLabColorSpace();
            for (var h = 0; h < height; h++)
            {
                index = h * stride3;
                newIndex = h * stride;
                int i = 0, j = 0;
                while (i < stride3)
                {
                    source[0] = (data[index + i] / 255.0) * 100;
                    source[1] = data[index + i + 1] - 128;
                    source[2] = data[index + i + 2] - 128;
                    cs.ConvertToRgb(source, 0, clr, 0);
                    System.Buffer.BlockCopy(clr, 0, newData, newIndex + j, pixelComponents);
                    i += 3;
                    j += pixelComponents;
                }
            }

            // change red with blue for apple
            if (swapRedBlue)
            {
                int ind;
                byte r;
                var stride4 = width * pixelComponents;
                for (var h = 0; h < height; h++)
                {
                    newIndex = h * stride;
                    var i = 0;
                    while (i < stride4)
                    {
                        ind = newIndex + i;
                        r = newData[ind];
                        newData[ind] = newData[ind + 2];
                        newData[ind + 2] = r;
                        i += pixelComponents;
                    }
                }
            }

            imageData.Strips[0] = newData;
            return image;
        }

        /// <summary>
        /// Expects four-byte pixels and a key laid out as min/max pairs for red, green and blue. A
        /// pixel whose three channels all fall inside their pairs gets alpha 0; all other pixels
        /// keep their alpha.
        /// </summary>
        private static PdfVisualImage ApplyColorKeyMask(PdfVisualImage image, int[] colorKeyMask)
        {
            var data = (image.ImageStream as PdfImageStream).Strips[0];
            for (var j = 0; j < data.Length; j += 4)
            {
                if (data[j] >= colorKeyMask[0] && data[j] <= colorKeyMask[1] &&
                    data[j + 1] >= colorKeyMask[2] && data[j + 1] <= colorKeyMask[3] && data[j + 2] >= colorKeyMask[4] && data[j + 2] <= colorKeyMask[5])
                {
                    data[j + 3] = 0;
                }
            }

            return image;
        }

        /// <summary>
        /// The image is four-byte pixels, and the mask is 1-bit packed with rows padded to bytes.
        /// When the sizes differ and the image is larger in either dimension, the mask is resized
        /// to an 8-bit alpha plane of the image's size. When the image is smaller, the image is
        /// enlarged to the mask's size and its width and height are updated.
        /// </summary>
        private static PdfVisualImage ApplyStencilMask(PdfVisualImage image, bool nativeEngine)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var maskData = (image.Mask.ImageStream as PdfImageStream).Strips[0];
            var imageHeight = image.Height;
            var imageWidth = image.Width;
            var maskIndex = 0;
            var index = 0;
            var needMaskScaling = false;
            if (imageWidth != image.Mask.Width ||
                imageHeight != image.Mask.Height)
            {
                if (imageWidth > image.Mask.Width ||
                    imageHeight > image.Mask.Height)
                {
                    maskData = ResizeStencilMaskBilinear(
                        maskData, image.Mask.Width,
                        image.Mask.Height, imageWidth,
                        imageHeight);
                    needMaskScaling = true;
                }
                else if (imageWidth < image.Mask.Width ||
                         imageHeight < image.Mask.Height)
                {
                    // Images under 16 pixels on either side are enlarged bilinearly and larger
                    // ones by nearest neighbor. Both methods reset alpha to 255 before the mask is
                    // applied.
                    if (imageWidth < 16 || imageHeight < 16)
                    {
                        data = ResizeImageBilinear(
                            data, imageWidth,
                            imageHeight, image.Mask.Width,
                            image.Mask.Height);
                    }
                    else
                    {
                        data = ResizeImageNearest(
                            data, imageWidth,
                            imageHeight, image.Mask.Width,
                            image.Mask.Height);
                    }

                    imageData.Strips[0] = data;
                    imageWidth = image.Width = image.Mask.Width;
                    imageHeight = image.Height = image.Mask.Height;
                }
                else
                {
                    maskData = ResizeStencilMaskBilinear(
                        maskData, image.Mask.Width,
                        image.Mask.Height, imageWidth,
                        imageHeight);
                    needMaskScaling = true;
                }
            }

            // A resized mask already holds one alpha byte per pixel. Otherwise each packed bit
            // becomes 0 or 255, with pixel j read from byte j / 8 at bit 7 - j % 8 of its row.
            if (needMaskScaling)
            {
                for (var i = 0; i < imageHeight; i++)
                {
                    maskIndex = i * imageWidth;
                    for (var j = 0; j < imageWidth; j++)
                    {
                        data[4 * (maskIndex + j) + 3] = maskData[maskIndex + j];
                    }
                }
            }
            else
            {
                var stride = (imageWidth + 7) / 8;
                for (var i = 0; i < imageHeight; i++)
                {
                    maskIndex = i * imageWidth;
                    index = i * stride;
                    for (var j = 0; j < imageWidth; j++)
                    {
                        var data1 = maskData[index + (j / 8)];
                        data[4 * (maskIndex + j) + 3] = (byte)(255 * ((data1 >> (7 - (j % 8))) & 1));
                    }
                }
            }

            // The mask object is cleared only when image and mask end up the same size. After the
            // mask was resized to the image, the sizes still differ, so image.Mask stays attached.
            if (imageWidth == image.Mask.Width)
            {
                if (imageHeight == image.Mask.Height)
                {
                    var stride = (imageWidth + 7) / 8;
                    for (var i = 0; i < imageHeight; i++)
                    {
                        maskIndex = i * imageWidth;
                        index = i * stride;
                        for (var j = 0; j < imageWidth; j++)
                        {
                            var data1 = maskData[index + (j / 8)];
                            data[4 * (maskIndex + j) + 3] = (byte)(255 * ((data1 >> (7 - (j % 8))) & 1));
                        }
                    }

                    image.Mask = null;
                }
            }

            return image;
        }

        /// <summary>
        /// The mask holds one byte per pixel. A larger image gets the mask enlarged to its size,
        /// and a 1 by 1 image is repeated to the mask's size. A smaller image enlarges itself when
        /// either side is under 16, and otherwise the mask is shrunk to the image. Each mask byte
        /// then becomes the pixel's alpha, and the mask is cleared.
        /// </summary>
        private static PdfVisualImage ApplySoftMask(PdfVisualImage image)
        {
            var imageData = image.ImageStream as PdfImageStream;
            var data = imageData.Strips[0];
            var maskData = (image.Mask.ImageStream as PdfImageStream).Strips[0];
            var imageHeight = image.Height;
            var imageWidth = image.Width;
            var maskIndex = 0;
            if (imageWidth != image.Mask.Width ||
                imageHeight != image.Mask.Height)
            {
                if (imageWidth > image.Mask.Width ||
                    imageHeight > image.Mask.Height)
                {
                    maskData = ResizeMaskBilinear(maskData, image.Mask.Width, image.Mask.Height, imageWidth, imageHeight);
                }
                else if (imageWidth is 1 && imageHeight is 1)
                {
                    // The single color is copied into every pixel of a mask-sized image, so the
                    // mask alone shapes the result.
                    var length = image.Mask.Width * image.Mask.Height;
                    var resultData = new byte[length * 4];
                    for (var i = 0; i < resultData.Length; i += 4)
                    {
                        System.Buffer.BlockCopy(data, 0, resultData, i, 4);
                    }

                    data = resultData;
                    imageData.Strips[0] = data;
                    image.Width = image.Mask.Width;
                    image.Height = image.Mask.Height;
                    imageHeight = image.Height;
                    imageWidth = image.Width;
                }
                else
                {
                    var isImageScaled = false;
                    if (imageWidth < image.Mask.Width ||
                        imageHeight < image.Mask.Height)
                    {
                        if (imageWidth < 16 || imageHeight < 16)
                        {
                            data = ResizeImageBilinear(data, imageWidth, imageHeight, image.Mask.Width, image.Mask.Height);
                            imageData.Strips[0] = data;
                            image.Width = image.Mask.Width;
                            image.Height = image.Mask.Height;
                            imageHeight = image.Height;
                            imageWidth = image.Width;
                            isImageScaled = true;
                        }
                    }

                    if (isImageScaled is false)
                    {
                        maskData = ResizeMaskBilinear(maskData, image.Mask.Width, image.Mask.Height, imageWidth, imageHeight);
                    }
                }
            }

            for (var i = 0; i < imageHeight; i++)
            {
                maskIndex = i * imageWidth;
                for (var j = 0; j < imageWidth; j++)
                {
                    data[4 * (maskIndex + j) + 3] = maskData[maskIndex + j];
                }
            }

            image.Mask = null;
            return image;
        }

        /// <summary>
        /// Keeps the first byte of each two-byte mask sample and then applies it as an ordinary
        /// 8-bit soft mask.
        /// </summary>
        private static PdfVisualImage ApplySoftMask16(PdfVisualImage image)
        {
            var maskData = (image.Mask.ImageStream as PdfImageStream).Strips[0];
            var maskDataNew = new byte[image.Mask.Width * image.Mask.Height];
            for (var i = 0; i < maskData.Length / 2; i++)
            {
                maskDataNew[i] = maskData[2 * i];
            }

            (image.Mask.ImageStream as PdfImageStream).Strips[0] = maskDataNew;
            return ApplySoftMask(image);
        }

        /// <summary>
        /// Each target pixel copies the color of the source pixel at (int)(x / scale) and (int)(y /
        /// scale), and alpha is set to 255. Enlarging width 10 to 20 gives a scale of 2, so x = 7
        /// reads source column 3.
        /// </summary>
        private static byte[] ResizeImageNearest(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            var data = new byte[targetWidth * targetHeight * 4];
            var scaleFactorX = (double)targetWidth / sourceWidth;
            var scaleFactorY = (double)targetHeight / sourceHeight;
            for (var y = 0; y < targetHeight; y++)
            {
                for (var x = 0; x < targetWidth; x++)
                {
                    var clrStride = (int)(x / scaleFactorX);
                    var clrIndex = (int)(y / scaleFactorY);
                    data[4 * ((y * targetWidth) + x)] = source[4 * ((clrIndex * sourceWidth) + clrStride)];
                    data[(4 * ((y * targetWidth) + x)) + 1] = source[(4 * ((clrIndex * sourceWidth) + clrStride)) + 1];
                    data[(4 * ((y * targetWidth) + x)) + 2] = source[(4 * ((clrIndex * sourceWidth) + clrStride)) + 2];
                    data[(4 * ((y * targetWidth) + x)) + 3] = 255;
                }
            }

            return data;
        }

        /// <summary>
        /// For each target pixel, the source position is split into whole parts (xLow, yLow) and
        /// fractions (d, c), and the four surrounding pixels are blended. At the right and bottom
        /// edges the high neighbor is clamped to the low one. Going from width 2 to width 4, x = 1
        /// maps to 0.5, so the result is the average of the two pixels in that row.
        /// </summary>
        private static byte[] ResizeImageBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            var data = new byte[targetWidth * targetHeight * 4];
            var scaleFactorX = (double)targetWidth / sourceWidth;
            var scaleFactorY = (double)targetHeight / sourceHeight;
            for (var y = 0; y < targetHeight; y++)
            {
                for (var x = 0; x < targetWidth; x++)
                {
                    var scaledX = x / scaleFactorX;
                    var scaledY = y / scaleFactorY;
                    var xLow = (int)System.Math.Floor(x / scaleFactorX);
                    var yLow = (int)System.Math.Floor(y / scaleFactorY);
                    var xHigh = xLow >= (sourceWidth - 1) ? xLow : xLow + 1;
                    var yHigh = yLow >= (sourceHeight - 1) ? yLow : yLow + 1;
                    var d = scaledX - xLow;
                    var c = scaledY - yLow;

                    var r1 = source[4 * ((yLow * sourceWidth) + xLow)];
                    var r2 = source[4 * ((yLow * sourceWidth) + xHigh)];
                    var r3 = source[4 * ((yHigh * sourceWidth) + xHigh)];
                    var r4 = source[4 * ((yHigh * sourceWidth) + xLow)];

                    var g1 = source[(4 * ((yLow * sourceWidth) + xLow)) + 1];
                    var g2 = source[(4 * ((yLow * sourceWidth) + xHigh)) + 1];
                    var g3 = source[(4 * ((yHigh * sourceWidth) + xHigh)) + 1];
                    var g4 = source[(4 * ((yHigh * sourceWidth) + xLow)) + 1];

                    var b1 = source[(4 * ((yLow * sourceWidth) + xLow)) + 2];
                    var b2 = source[(4 * ((yLow * sourceWidth) + xHigh)) + 2];
                    var b3 = source[(4 * ((yHigh * sourceWidth) + xHigh)) + 2];
                    var b4 = source[(4 * ((yHigh * sourceWidth) + xLow)) + 2];

                    // values r, g, b represent bilinear interpolation of
                    // values a, b in the direction x and values c, d in
                    // the direction y
                    var r = (byte)System.Math.Round(((r1 * (1 - d) * (1 - c)) + (r2 * d * (1 - c)) + (r4 * ((1 - d) * c)) + (r3 * (d * c))));
                    var g = (byte)System.Math.Round(((g1 * (1 - d) * (1 - c)) + (g2 * d * (1 - c)) + (g4 * ((1 - d) * c)) + (g3 * (d * c))));
                    var b = (byte)System.Math.Round(((b1 * (1 - d) * (1 - c)) + (b2 * d * (1 - c)) + (b4 * ((1 - d) * c)) + (b3 * (d * c))));

                    data[4 * ((y * targetWidth) + x)] = r;
                    data[(4 * ((y * targetWidth) + x)) + 1] = g;
                    data[(4 * ((y * targetWidth) + x)) + 2] = b;
                    data[(4 * ((y * targetWidth) + x)) + 3] = 255;
                }
            }

            return data;
        }

        /// <summary>
        /// Uses the same bilinear scheme as ResizeImageBilinear, but on one byte per pixel,
        /// producing a width by height plane of alpha values.
        /// </summary>
        private static byte[] ResizeMaskBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            var data = new byte[targetWidth * targetHeight];
            var scaleFactorX = (double)targetWidth / sourceWidth;
            var scaleFactorY = (double)targetHeight / sourceHeight;
            for (var y = 0; y < targetHeight; y++)
            {
                for (var x = 0; x < targetWidth; x++)
                {
                    var scaledX = x / scaleFactorX;
                    var scaledY = y / scaleFactorY;
                    var xLow = (int)System.Math.Floor(x / scaleFactorX);
                    var yLow = (int)System.Math.Floor(y / scaleFactorY);
                    var xHigh = xLow >= (sourceWidth - 1) ? xLow : xLow + 1;
                    var yHigh = yLow >= (sourceHeight - 1) ? yLow : yLow + 1;
                    var d = scaledX - xLow;
                    var c = scaledY - yLow;
                    var v1 = source[(yLow * sourceWidth) + xLow];
                    var v2 = source[(yLow * sourceWidth) + xHigh];
                    var v3 = source[(yHigh * sourceWidth) + xHigh];
                    var v4 = source[(yHigh * sourceWidth) + xLow];

                    // values v represent bilinear interpolation of
                    // values v1, v2 in the direction x and values v3, v4 in
                    // the direction y
                    var v = (byte)System.Math.Round(((v1 * (1 - d) * (1 - c)) + (v2 * d * (1 - c)) + (v4 * ((1 - d) * c)) + (v3 * (d * c))));
                    data[(y * targetWidth) + x] = v;
                }
            }

            return data;
        }

        /// <summary>
        /// Reads the four surrounding 1-bit samples (most significant bit first, rows padded to
        /// bytes) as 0 or 255 and blends them bilinearly into an 8-bit alpha plane. A point halfway
        /// between a clear and a set pixel gives 127.5, which Math.Round takes to 128.
        /// </summary>
        private static byte[] ResizeStencilMaskBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
        {
            var data = new byte[targetWidth * targetHeight];
            var scaleFactorX = (double)targetWidth / sourceWidth;
            var scaleFactorY = (double)targetHeight / sourceHeight;
            byte mask;
            var maskStride = (sourceWidth + 7) / 8;
            for (var y = 0; y < targetHeight; y++)
            {
                for (var x = 0; x < targetWidth; x++)
                {
                    var scaledX = x / scaleFactorX;
                    var scaledY = y / scaleFactorY;
                    var xLow = (int)System.Math.Floor(x / scaleFactorX);
                    var yLow = (int)System.Math.Floor(y / scaleFactorY);
                    var xHigh = xLow >= (sourceWidth - 1) ? xLow : xLow + 1;
                    var yHigh = yLow >= (sourceHeight - 1) ? yLow : yLow + 1;
                    var d = scaledX - xLow;
                    var c = scaledY - yLow;

                    // transform byte to pixel values
                    mask = source[(yLow * maskStride) + (xLow / 8)];
                    var v1 = (byte)(255 * ((mask >> (7 - (xLow % 8))) & 1));
                    mask = source[(yLow * maskStride) + (xHigh / 8)];
                    var v2 = (byte)(255 * ((mask >> (7 - (xHigh % 8))) & 1));
                    mask = source[(yHigh * maskStride) + (xHigh / 8)];
                    var v3 = (byte)(255 * ((mask >> (7 - (xHigh % 8))) & 1));
                    mask = source[(yHigh * maskStride) + (xLow / 8)];
                    var v4 = (byte)(255 * ((mask >> (7 - (xLow % 8))) & 1));

                    // values v represent bilinear interpolation of
                    // values v1, v2 in the direction x and values v3, v4 in
                    // the direction y
                    var v = (byte)System.Math.Round(((v1 * (1 - d) * (1 - c)) + (v2 * d * (1 - c)) + (v4 * ((1 - d) * c)) + (v3 * (d * c))));
                    data[(y * targetWidth) + x] = v;
                }
            }

            return data;
        }
    }
}
