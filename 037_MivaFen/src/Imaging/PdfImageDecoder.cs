/*
 * Converts a PDF image stream and its dictionary into a PdfVisualImage. Decode reads the size, bit
 * depth, color space, Decode array and color-key array, and gets the sample data through the
 * stream's filters. It then repairs JPEG2000 output whose layout disagrees with the dictionary,
 * converts DeviceN samples and applies decode ranges to raw bytes. Masks are decoded by a nested
 * Decode call and attached as Mask. For the next-gen engine, CloseConnection reshapes the result
 * into 8-bit RGB/BGR, 4-byte pixels or paletted rows, and folds the mask or color key into alpha;
 * the pixel helpers rewrite the first strip and return the same object.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Imaging
{
    /// <summary>
    /// Every member is static and works only on its arguments. The one mutable object shared across
    /// calls is the optional PdfImageDecoderContext, whose AlignStrideTo4Bytes flag Decode clears
    /// for the length of a nested mask decode.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfImageDecoder
    {
        /// <summary>
        /// Decodes JPEG-family data to samples (decodeJpeg true), leaves any mask undecoded and
        /// treats the image as a non-mask. It passes no context, so none of the next-gen
        /// conversions in Decode run and the result keeps the layout produced by the filters and
        /// decode ranges.
        /// </summary>
        internal static PdfVisualImage ConnectTemplate(PdfCosStream handlerHeader)
        {
            return Decode(handlerHeader, true, false, false, null);
        }

        /// <summary>
        /// decodeJpeg asks for JPEG and JPEG2000 data to be turned into samples rather than flagged
        /// by format; decodeMask asks for a /Mask or /SMask stream to be decoded too; isMask marks
        /// a nested call for a mask, which skips the final next-gen conversion. Width and height
        /// can change during decoding, and the returned object carries the final values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeJpeg, bool decodeMask, bool isMask, PdfImageDecoderContext context)
        {
            // Every context flag counts as false when no context is passed. BGRA output and 4-byte
            // row alignment are honoured only together with DecodeForNextGenEngine, while
            // Force32BitImages is taken as it stands and only reaches CloseConnection.
            bool decodeForNextGenEngine = context != null && context.DecodeForNextGenEngine;
            bool decodeToBgra = context != null && context.DecodeToBgra && decodeForNextGenEngine;
            bool alignStrideTo4Bytes = context != null && context.AlignStrideTo4Bytes && decodeForNextGenEngine;
            bool force32BitImages = context != null && context.Force32BitImages;

            // AddQueue is given the fallback as its second argument: width and height fall back to
            // 0, which gives an empty row size and no pixels, and bits per component falls back to
            // 8.
            int width = imageObject.AddQueue(PdfNames.Width, 0);
            int height = imageObject.AddQueue(PdfNames.Height, 0);
            int bpc = imageObject.AddQueue(PdfNames.BitsPerComponent, 8);
            int cc = 0;
            bool imageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);

            // A stencil mask is always one 1-bit component whatever the dictionary says, and its
            // ColorSpace entry is ignored just below, so colorSpace stays null for it.
            if (imageMask)
            {
                bpc = 1;
                cc = 1;
            }

            PdfColorSpace colorSpace = null;

            // cc stays 0 when there is no ColorSpace entry. For a JPEG2000 image without a color
            // space, the component count is then inferred from the decoded byte count further
            // down.
            if (imageObject[PdfNames.ColorSpace] != null && !imageMask)
            {
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
                cc = colorSpace.ColorComponentCount;
            }

            // decode holds a min/max pair per component in a fixed 64-slot array. chromaKeyMask is
            // null unless /Mask is an array; the stream form of /Mask is handled after decoding.
            double[] decode = GenerateIcon(imageObject, colorSpace, cc, bpc);
            int[] chromaKeyMask = AttachEmulator(imageObject, cc);

            // format stays Raw unless JPEG or JPEG2000 data is kept compressed. maskStream is set
            // only when alpha is split off JPEG2000 RGBA data.
            PdfVisualImageFormat format = PdfVisualImageFormat.Raw;
            PdfImageStream imageStream = null;
            PdfBlockStream maskStream = null;
            // The filter string is searched with IndexOf, so a filter name obtained from
            // MemoryInfo.BatchBuildMethod marks the image if it appears anywhere in that string. A
            // missing Filter gives an empty string and neither flag.
            string filter = imageObject.GetKeyValueAsString(PdfNames.Filter, "");
            bool isJpeg = filter.IndexOf(MemoryInfo.BatchBuildMethod(27237)) != -1;
            bool isJpeg2000 = filter.IndexOf(MemoryInfo.BatchBuildMethod(27246)) != -1;
            int cc2 = 0;

            // For JPEG2000 a further integer key is read into cc2. It is added to the component
            // count for the row size. When it is 1, a fourth byte per pixel is kept as alpha
            // further down rather than being overwritten or dropped.
            if (isJpeg2000)
            {
                cc2 = imageObject.AddQueue(MemoryInfo.BatchBuildMethod(27255), 0);
            }

            // When decodeJpeg is false the compressed kind is recorded in format, and the Raw-only
            // post-processing near the end is skipped. The stream is still read below with
            // decodeJpeg false passed on.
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

            const int maxArraySize = 2147483647;

            // The row size is worked in double so width times components times bpc cannot overflow
            // int. For example, width 10, three components and 8 bits give floor((240 + 7) / 8) =
            // 30 bytes, and width 3 with one 1-bit component gives floor(10 / 8) = 1.
            double rowBytes = Math.Floor(((double) width * ((long) cc + cc2) * bpc + 7) / 8);
            // bytesPerRow falls back to 0 when the row alone would not fit an array; the guard
            // below then also rejects the image.
            int bytesPerRow = rowBytes >= 0 && rowBytes < maxArraySize ? (int) rowBytes : 0;

            // Negative sizes, or a total of row bytes times height that would not fit a .NET
            // array, skip decoding entirely. The returned image then has a null ImageStream but
            // still reports the dictionary's width and height.
            if (width >= 0 && height >= 0 && rowBytes >= 0 && rowBytes * height < maxArraySize)
            {
                // Rendering shortcut: when CheckBuilder approves the dictionary, SelectActivator
                // writes 3 bytes per pixel straight from the raw stream and the color space is
                // forced to RGB, bypassing the decode ranges and all JPEG2000 repairs below.
                if (context != null && context.DecodeForRendering && CheckBuilder(imageObject))
                {
                    imageStream = SelectActivator(imageObject, width, height);
                    colorSpace = PdfRgbColorSpace.Instance;
                }
                else
                {
                    // A JPEG2000 image with no color space has cc 0, so the computed row size
                    // covers only the cc2 components; 0 is passed instead.
                    if (isJpeg2000 && colorSpace == null)
                    {
                        bytesPerRow = 0;
                    }

                    // width and height are passed by reference, so the later byte-count checks
                    // compare against the dimensions reported by the decoder. The cc2 == 0 flag
                    // and cc travel through as well.
                    imageStream = BatchBuildMethod(imageObject, bytesPerRow, decodeJpeg, cc2 == 0, cc, ref width, ref height);

                    if (imageStream != null)
                    {
                        // An empty decoded stream is treated the same as none, so every later step
                        // that tests imageStream for null is skipped.
                        if (imageStream.Length == 0)
                        {
                            imageStream = null;
                        }
                    }

                    // JPEG2000 output need not match its dictionary, so the sample layout is
                    // checked against the decoded byte count before anything else uses it.
                    if (imageStream != null && isJpeg2000)
                    {
                        if (colorSpace == null)
                        {
                            // For jpeg2000 image we need special decoder to determine image color space.
                            if (imageStream.Length == width * height)
                            {
                                // One byte per pixel means gray (for example 100x50 with 5000
                                // bytes). Three bytes, or four when cc2 is 1, mean RGB; four
                                // otherwise mean CMYK. Decode is removed in each case so that the
                                // rebuilt decode array at the end of this block uses default
                                // ranges for the new cc.
                                colorSpace = PdfGrayColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                cc = 1;
                            }
                            else if (imageStream.Length == width * height * 3 || imageStream.Length == width * height * 4 && cc2 == 1)
                            {
                                colorSpace = PdfRgbColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                cc = 3;
                            }
                            else if (imageStream.Length == width * height * 4)
                            {
                                // For image decoded to cmyk space without information about color space, we changing color space to CMYK and removing decode array. 
                                colorSpace = PdfCmykColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                cc = 4;
                            }
                        }

                        // Single-component DeviceN builds a 256-entry lookup table; each entry is
                        // the rounded average of ConvertToRgb's R, G and B for tint i/255. For
                        // example, 30, 60 and 90 give 180/3 + 0.5 = 60.5, stored as 60. The stream
                        // is then rewritten in place and becomes gray.
                        if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.DeviceN)
                        {
                            PdfDeviceNColorSpace cs = colorSpace as PdfDeviceNColorSpace;
                            int ccc = cs.ColorComponentCount;
                            byte[] comps = new byte[3];
                            double[] aComps = null;

                            if (ccc == 1)
                            {
                                byte[] gray = new byte[256];
                                aComps = new double[1];

                                for (int i = 0; i < gray.Length; i++)
                                {
                                    aComps[0] = i/255.0;
                                    cs.ConvertToRgb(aComps, 0, comps, 0);
                                    gray[i] = (byte) ((comps[0] + comps[1] + comps[2])/3.0 + 0.5);
                                }

                                // Position is reset before the in-place pass; each peeked byte
                                // indexes the table and WriteByte overwrites it, moving to the
                                // next byte.
                                imageStream.Position = 0;

                                for (int i = 0; i < imageStream.Length; i++)
                                {
                                    imageStream.WriteByte(gray[imageStream.Peek()]);
                                }

                                colorSpace = PdfGrayColorSpace.Instance;
                            }
                            else
                            {
                                // Multi-component DeviceN is read ccc bytes at a time, converted
                                // with ConvertToRgb and written as 3-byte RGB into a new stream
                                // whose rows are width times 3 bytes; the result is labelled RGB.
                                PdfImageStream newimageStream = new PdfImageStream(width*3, height);
                                imageStream.Position = 0;

                                byte[] srcComps = new byte[ccc];
                                aComps = new double[ccc];

                                // The loop ends at the first short read, so trailing bytes that do
                                // not make up a whole sample are left out of the new stream.
                                for (int rc = imageStream.Read(srcComps, 0, ccc); rc == ccc; rc = imageStream.Read(srcComps, 0, ccc))
                                {
                                    for (int i = 0; i < ccc; i++)
                                    {
                                        aComps[i] = srcComps[i]/255.0;
                                    }

                                    cs.ConvertToRgb(aComps, 0, comps, 0);
                                    newimageStream.Write(comps, 0, 3);
                                }

                                imageStream = newimageStream;

                                colorSpace = PdfRgbColorSpace.Instance;
                            }
                        }

                        // Only RGB, or ICC-based data whose alternate space is RGB, is examined
                        // for an extra alpha byte; Lab and other spaces skip this step.
                        if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Lab)
                        {
                            if (colorSpace.Type == PdfColorSpaceType.IccBased || colorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                bool alternateRgb = true;

                                PdfIccColorSpace iccColorSpace = colorSpace as PdfIccColorSpace;

                                if (iccColorSpace != null)
                                {
                                    // For an ICC space, the alternate decides whether four bytes
                                    // per pixel are read as RGB plus alpha.
                                    alternateRgb = iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb;
                                }

                                if (alternateRgb)
                                {
                                    if (imageStream.Length == width * height * 4)
                                    {
                                        // For the next-gen engine the 4-byte layout is kept, but
                                        // unless cc2 is 1, every fourth byte from offset 0 of each
                                        // strip is set to 255. This writes directly into the
                                        // Strips arrays.
                                        if (decodeForNextGenEngine)
                                        {
                                            if (cc2 != 1)
                                            {
                                                var pixels = imageStream.Strips;

                                                for (int i = 0; i < pixels.Length; i++)
                                                {
                                                    for (int j = 0; j < pixels[i].Length; j += 4)
                                                    {
                                                        pixels[i][j] = 255;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Convert RGBA to RGB and separate alpha channel as separate stream.
                                            bytesPerRow = (width*cc*bpc + 7)/8;
                                            // Here bytesPerRow becomes width times cc times bpc
                                            // rounded up to bytes, e.g. width 4, cc 3, bpc 8 gives
                                            // 12. Each 4-byte pixel is split: the first three
                                            // bytes go to pis and the fourth goes to maskStream.
                                            PdfImageStream pis = new PdfImageStream(bytesPerRow, height);
                                            maskStream = new PdfBlockStream();
                                            byte[] pis1 = new byte[4];

                                            for (int i = 0; i < imageStream.Length; i += 4)
                                            {
                                                // The loop steps by 4 up to the stream length, so
                                                // each iteration consumes exactly one pixel as long
                                                // as the length is a multiple of 4, which the
                                                // enclosing check guarantees.
                                                int rc = imageStream.Read(pis1, 0, 4);

                                                pis.Write(pis1, 0, 3);
                                                maskStream.WriteByte(pis1[3]);
                                            }

                                            // Both streams are rewound so later readers start at
                                            // the first byte. The split-off alpha survives only
                                            // when cc2 is 1; otherwise it is discarded and only
                                            // the RGB bytes remain.
                                            maskStream.Position = 0;
                                            pis.Position = 0;

                                            imageStream = pis;

                                            if (cc2 != 1)
                                            {
                                                maskStream = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // decode is rebuilt because colorSpace and cc may have changed above, and
                        // a removed Decode entry now yields default ranges.
                        decode = GenerateIcon(imageObject, colorSpace, cc, bpc);
                    }

                    // Post-processing applies only to samples that are kept as raw bytes;
                    // compressed JPEG data kept by format is passed on untouched.
                    if (format == PdfVisualImageFormat.Raw && imageStream != null)
                    {
                        if (imageStream.Strips == null)
                        {
                            // Data without strips is copied into a strip-backed stream of
                            // bytesPerRow by height, because the inversion and LoadDisk below
                            // index Strips directly.
                            PdfImageStream ms = new PdfImageStream(bytesPerRow, height);
                            byte[] arr = new byte[height*bytesPerRow];
                            imageStream.Read(arr, 0, arr.Length);
                            ms.Write(arr, 0, arr.Length);
                            imageStream = ms;
                            imageStream.Position = 0;
                        }

                        // A gray image whose data holds three times the expected bytes is reduced
                        // to one byte per sample by averaging each triple with truncation, e.g.
                        // 10, 20 and 61 give 91/3 = 30.
                        if (imageStream.Length == height*bytesPerRow*3 && colorSpace != null)
                        {
                            if (colorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                imageStream.Position = 0;
                                PdfImageStream ms = new PdfImageStream(bytesPerRow, height);

                                byte[] p = new byte[3];

                                while (imageStream.Read(p, 0, p.Length) == p.Length)
                                {
                                    ms.WriteByte((byte) ((p[0] + p[1] + p[2])/3));
                                }

                                imageStream = ms;
                                imageStream.Position = 0;
                            }
                        }

                        if (imageMask)
                        {
                            // Every byte of every strip is bit-inverted, so all stencil-mask
                            // samples flip between 0 and 1.
                            for (int i = 0; i < imageStream.Strips.Length; i++)
                            {
                                for (int j = 0; j < imageStream.Strips[i].Length; j++)
                                {
                                    imageStream.Strips[i][j] = (byte) ~imageStream.Strips[i][j];
                                }
                            }
                        }

                        if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed)
                        {
                            // Indexed images pass the largest index, (1 << bpc) - 1, e.g. 255 for
                            // 8 bits or 1 for 1 bit, so LoadDisk can tell the default Decode
                            // range. Every other image is handled per component by ConnectPath.
                            LoadDisk(imageStream, decode, (1 << bpc) - 1);
                        }
                        else
                        {
                            ConnectPath(imageStream, decode, cc);
                        }
                    }
                }
            }

            // The result is built even when decoding was skipped, in which case ImageStream is
            // null while size, bit depth and color space still come from the dictionary.
            PdfVisualImage pageObject = new PdfVisualImage();

            pageObject.CosStream = imageObject;
            pageObject.ImageFormat = format;
            pageObject.ImageStream = imageStream;
            pageObject.BitsPerComponent = bpc;
            pageObject.ColorSpace = colorSpace;
            pageObject.Width = width;
            pageObject.Height = height;
            pageObject.IsImageMask = imageMask;
            pageObject.ChromaKeyMask = chromaKeyMask;

            if (decodeMask)
            {
                // /Mask is used only when it is a stream, because the array form was already read
                // as chromaKeyMask; otherwise /SMask is tried. A mask dictionary of neither kind
                // leaves Mask unset.
                PdfCosStream maskObject = imageObject[PdfNames.Mask] as PdfCosStream;

                if (maskObject == null)
                {
                    maskObject = imageObject[PdfNames.SMask] as PdfCosStream;
                }

                if (maskObject != null)
                {
                    // The flag on the shared context is cleared for the nested call and then
                    // restored from the value read on entry, so the caller sees the context as it
                    // was.
                    if (alignStrideTo4Bytes && context != null)
                    {
                        context.AlignStrideTo4Bytes = false;
                    }

                    // The nested call decodes JPEG data to samples, never looks for a mask of the
                    // mask, and is flagged as a mask so it skips the next-gen conversion.
                    pageObject.Mask = Decode(maskObject, true, false, true, context);

                    if (context != null)
                    {
                        context.AlignStrideTo4Bytes = alignStrideTo4Bytes;
                    }
                }
            }

            if (maskStream != null)
            {
                // Alpha split off JPEG2000 RGBA data becomes an 8-bit gray mask image of the same
                // size, replacing any mask decoded just above.
                PdfVisualImage maskObject = new PdfVisualImage();

                maskObject.CosStream = imageObject;
                maskObject.ImageStream = maskStream;
                maskObject.BitsPerComponent = 8;
                maskObject.ColorSpace = PdfGrayColorSpace.Instance;
                maskObject.Width = width;
                maskObject.Height = height;

                pageObject.Mask = maskObject;
            }

            if (decodeForNextGenEngine && !isMask)
            {
                // Only the top-level image is converted; its mask stays in decoded form and is
                // merged inside CloseConnection. context is non-null here because
                // decodeForNextGenEngine needs it.
                pageObject = CloseConnection(pageObject, decodeToBgra, context.DecodeForNextGenNativeEngine, alignStrideTo4Bytes, force32BitImages);
            }

            return pageObject;
        }

        /// <summary>
        /// Collects the filter and parameter arrays with Filter.ConnectTemplate and passes a clone
        /// of the internal stream to Filter.GenerateIcon, which produces the image stream. timerID
        /// is the row size, uriMap the decodeJpeg flag, reasonHeader whether cc2 is 0, messageToken
        /// the component count, and firstVersion and outputInstance are width and height.
        /// </summary>
        private static PdfImageStream BatchBuildMethod(PdfCosStream handlerHeader, int timerID, bool uriMap, bool reasonHeader, int messageToken, ref int firstVersion, ref int outputInstance)
        {
            PdfStream ms = handlerHeader.InternalStream.Clone();

            // Without CloseStub the clone is read from the start. With it, the clone starts where
            // the internal stream stands after Filter.ConnectTemplate, and afterwards the internal
            // stream is moved to where reading ended, so a later reader continues from there.
            if (!handlerHeader.CloseStub)
            {
                ms.Position = 0;
            }

            PdfCosArray filters = new PdfCosArray();
            PdfCosArray parameters = new PdfCosArray();

            Filter.ConnectTemplate(handlerHeader, filters, parameters);

            if (handlerHeader.CloseStub)
            {
                ms.Position = handlerHeader.InternalStream.Position;
            }

            PdfImageStream stream = Filter.GenerateIcon(ms, filters, parameters, uriMap, handlerHeader.CloseStub, reasonHeader, messageToken, timerID, ref firstVersion, ref outputInstance);

            if (handlerHeader.CloseStub)
            {
                handlerHeader.InternalStream.Position = ms.Position;
            }

            return stream;
        }

        /// <summary>
        /// Builds the decode ranges as min/max pairs in a 64-slot array; unused slots stay 0. An
        /// explicit Decode array is copied up to twice uriMap values, and a shorter one leaves the
        /// rest at 0. Without one, each pair is [0, 1], or [0, 2^bpc - 1] for Indexed, e.g. [0,
        /// 255] for 8 bits.
        /// </summary>
        private static double[] GenerateIcon(PdfCosStream handlerHeader, PdfColorSpace timerID, int uriMap, int reasonHeader)
        {
            double[] decodeArray = new double[64];

            PdfCosArray decode = handlerHeader[PdfNames.Decode] as PdfCosArray;

            if (decode != null)
            {
                double[] decodeArray1 = decode.CloneView();

                int length = Math.Min(uriMap*2, decodeArray1.Length);

                for (int i = 0; i < length; i++)
                {
                    decodeArray[i] = decodeArray1[i];
                }
            }
            else
            {
                int defaultDecode;

                if (timerID != null && timerID.Type == PdfColorSpaceType.Indexed)
                {
                    defaultDecode = (1 << reasonHeader) - 1;
                }
                else
                {
                    defaultDecode = 1;
                }

                for (int i = 0; i < uriMap*2; i++)
                {
                    decodeArray[i] = i%2 == 1 ? defaultDecode : 0;
                }
            }

            return decodeArray;
        }

        /// <summary>
        /// Reads a color-key /Mask array into exactly twice timerID integers: extra entries are
        /// dropped and missing ones stay 0. It returns null when /Mask is absent or not an array,
        /// and an empty array when the component count is 0.
        /// </summary>
        private static int[] AttachEmulator(PdfCosStream handlerHeader, int timerID)
        {
            int[] mask = null;

            PdfCosArray maskArray = handlerHeader[PdfNames.Mask] as PdfCosArray;

            if (maskArray != null)
            {
                int[] maskArray1 = maskArray.DeleteDialog();

                int length = Math.Min(maskArray1.Length, timerID*2);

                mask = new int[timerID*2];

                for (int i = 0; i < length; i++)
                {
                    mask[i] = maskArray1[i];
                }
            }

            return mask;
        }

        /// <summary>
        /// Applies an Indexed Decode range to index bytes. Both bounds are scaled by 256, and the
        /// default range [0, max] leaves the data untouched. For 1-bit indices any other range
        /// inverts every bit. Otherwise each byte v becomes (start + ((v &lt;&lt; 8) * step
        /// &gt;&gt; 8)) &gt;&gt; 8 with step = (dec1 - dec0) / max. For example, 8-bit [255, 0]
        /// gives start 65280 and step -256, so v = 10 yields (65280 - 2560) &gt;&gt; 8 = 245.
        /// </summary>
        private static void LoadDisk(PdfImageStream handlerHeader, double[] timerID, int uriMap)
        {
            int dec0 = (int) timerID[0]*256;
            int dec1 = (int) timerID[1]*256;

            int start = dec0;
            int step = (dec1 - dec0)/(uriMap);

            if (dec0 != 0 || dec1 != uriMap*256)
            {
                if (uriMap == 1)
                {
                    for (int i = 0; i < handlerHeader.Strips.Length; i++)
                    {
                        for (int j = 0; j < handlerHeader.Strips[i].Length; j++)
                        {
                            handlerHeader.Strips[i][j] = (byte) ~handlerHeader.Strips[i][j];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < handlerHeader.Strips.Length; i++)
                    {
                        for (int j = 0; j < handlerHeader.Strips[i].Length; j++)
                        {
                            handlerHeader.Strips[i][j] = (byte) (start + (((handlerHeader.Strips[i][j] << 8)*step) >> 8) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies per-component decode ranges to byte samples: r holds min times 255 and d holds
        /// (max - min) times 255, both truncated. For example, Decode [1 0] gives r = 255 and d =
        /// -255. Only 32 components fit the tables, and the stream is untouched when every pair is
        /// [0, 1].
        /// </summary>
        private static void ConnectPath(PdfImageStream handlerHeader, double[] timerID, int uriMap)
        {
            int[] r = new int[32];
            int[] d = new int[32];

            const int maxValue = 255;

            bool isNotDefaultDecodeArray = false;

            for (int j = 0; j < uriMap; j++)
            {
                int decodeMin = (int) (timerID[j*2]*maxValue);
                int decodeMax = (int) (timerID[j*2 + 1]*maxValue);

                r[j] = decodeMin;
                d[j] = decodeMax - decodeMin;

                // If only one component < 255 - process stream with component conversion.
                isNotDefaultDecodeArray = isNotDefaultDecodeArray || decodeMin != 0 || decodeMax != maxValue;
            }

            // Convert only if we have not default decode.
            if (isNotDefaultDecodeArray)
            {
                int val = 0;
                // Samples are visited cyclically over uriMap components from the current position
                // to the end. Each becomes r plus SelectionList.ConnectTemplate of the value and
                // d, capped at 255, and is written back in place; the starting position is
                // restored afterwards.
                long pos = handlerHeader.Position;

                while (handlerHeader.Peek() != -1)
                {
                    for (int j = 0; j < uriMap; j++)
                    {
                        val = handlerHeader.Peek();
                        val = r[j] + SelectionList.ConnectTemplate(val, d[j]);

                        if (val > 255)
                        {
                            val = 255;
                        }

                        handlerHeader.WriteByte((byte) val);
                    }
                }

                handlerHeader.Position = pos;
            }
        }

        /// <summary>
        /// Fills a stream of timerID pixels by uriMap rows at 3 bytes per pixel. It rewinds the
        /// internal stream to 0, sets the PackageService's ConnectPath flag to false, and passes
        /// both streams to its CheckBuilder. Decode then labels the result RGB.
        /// </summary>
        private static PdfImageStream SelectActivator(PdfCosStream handlerHeader, int timerID, int uriMap)
        {
            PdfImageStream imageStream = new PdfImageStream(timerID*3, uriMap);

            handlerHeader.InternalStream.Position = 0;

            PackageService filter = new PackageService(handlerHeader);
            filter.ConnectPath = false;
            filter.CheckBuilder(handlerHeader.InternalStream, imageStream, true, false);

            return imageStream;
        }

        /// <summary>
        /// Approves the rendering shortcut only when all of these hold: 8 bits per component (a
        /// missing entry reads as 0 and fails), a color space equal to one of two names from
        /// MemoryInfo.BatchBuildMethod, exactly one filter equal to a third such name, and no
        /// Decode array. A single filter name is wrapped into a one-element array so both forms are
        /// tested the same way.
        /// </summary>
        private static bool CheckBuilder(PdfCosStream handlerHeader)
        {
            int bpc = handlerHeader.AddQueue(PdfNames.BitsPerComponent, 0);
            string colorSpace = handlerHeader.GetKeyValueAsString(PdfNames.ColorSpace, "");
            PdfCosArray filters = handlerHeader[PdfNames.Filter] as PdfCosArray;
            PdfCosArray decode = handlerHeader[PdfNames.Decode] as PdfCosArray;
            bool isJpegFilter = false;

            if (filters == null)
            {
                PdfCosName filter = handlerHeader[PdfNames.Filter] as PdfCosName;
                if (filter != null)
                {
                    filters = new PdfCosArray();
                    filters.Add(filter);
                }
            }

            if (filters != null)
            {
                if (filters.Length == 1)
                {
                    isJpegFilter = (filters[0] as PdfCosName).Value == MemoryInfo.BatchBuildMethod(27280);
                }
            }

            bool hasDefaultDecode = decode == null;

            return bpc == 8 && (colorSpace == MemoryInfo.BatchBuildMethod(14929) || colorSpace == MemoryInfo.BatchBuildMethod(14950)) && isJpegFilter && hasDefaultDecode;
        }

        /// <summary>
        /// Reshapes a decoded image for the next-gen engine, choosing by color space after
        /// unwrapping ICC spaces to their alternates; a missing space counts as gray. timerID swaps
        /// R and B, uriMap goes only to EnableContext, reasonHeader pads rows to 4 bytes, and
        /// messageToken forces 4 bytes per pixel. Unhandled combinations return null.
        /// </summary>
        private static PdfVisualImage CloseConnection(PdfVisualImage handlerHeader, bool timerID, bool uriMap, bool reasonHeader, bool messageToken)
        {
            int[] chromaKeyMask = handlerHeader.ChromaKeyMask;
            // maskPresent covers both an attached mask image and a color-key array; in either case
            // the output needs an alpha byte per pixel.
            bool maskPresent = handlerHeader.Mask != null || chromaKeyMask != null;

            byte[] palette = null;
            PdfColorSpace cs = handlerHeader.ColorSpace;

            if (cs == null)
            {
                cs = PdfGrayColorSpace.Instance;
            }

            PdfColorSpaceType csType = cs.Type;

            // Nested ICC spaces are unwrapped until a non-ICC alternate is reached, so the switch
            // sees only device, calibrated or special spaces.
            while (csType == PdfColorSpaceType.IccBased)
            {
                cs = (cs as PdfIccColorSpace).AlternateColorSpace;
                csType = cs.Type;
            }

            switch (csType)
            {
                case PdfColorSpaceType.Rgb:
                case PdfColorSpaceType.CalRgb:
                    bool emulateIndexed = false;
                    switch (handlerHeader.BitsPerComponent)
                    {
                        case 16:
                            // 16-bit RGB keeps the high byte of each sample. With alpha needed,
                            // the swap is left to SelectAssistant, which widens pixels to 4 bytes
                            // and swaps itself; swapping in both places would cancel out.
                            handlerHeader = ReplaceFile(handlerHeader, timerID && !maskPresent, reasonHeader);
                            if (maskPresent)
                            {
                                handlerHeader = SelectAssistant(handlerHeader, timerID);
                            }
                            break;
                        case 8:
                            // 8-bit RGB is widened to 4 bytes when 32-bit output is forced or
                            // alpha is needed. Otherwise EditToolbar runs only when alignment is
                            // requested, and with neither the bytes are left exactly as decoded.
                            if (messageToken || maskPresent && !emulateIndexed)
                            {
                                handlerHeader = SelectAssistant(handlerHeader, timerID);
                            }
                            else if (reasonHeader)
                            {
                                handlerHeader = EditToolbar(handlerHeader, timerID);
                            }
                            break;
                        // 4-bit and 1-bit RGB are expanded to 8-bit RGB rows with optional padding
                        // and swapping; any other depth, such as 2, yields null.
                        case 4:
                            handlerHeader = ShowDockingPane(handlerHeader, timerID, reasonHeader);
                            break;
                        case 1:
                            handlerHeader = GenerateMenuItem(handlerHeader, timerID, reasonHeader);
                            break;
                        default:
                            handlerHeader = null;
                            break;
                    }

                    break;
                case PdfColorSpaceType.Cmyk:
                    if (handlerHeader.BitsPerComponent == 8)
                    {
                        // 8-bit CMYK becomes RGB through ToggleQueue, with 4 bytes per pixel when
                        // alpha is needed or forced. Other CMYK depths yield null.
                        handlerHeader = ToggleQueue(handlerHeader, maskPresent || messageToken, timerID, reasonHeader);

                        // An 8-value CMYK key (min and max for C, M, Y, K) becomes a 6-value RGB
                        // key. The four minima are converted as one color and the four maxima as
                        // another, each channel is rounded to 0 to 255, and then each pair is
                        // ordered so that min comes first.
                        if (chromaKeyMask != null && chromaKeyMask.Length == 8)
                        {
                            int[] mask1 = new int[6];

                            double[] comps = new double[4];
                            double r = 0, g = 0, b = 0;

                            comps[0] = chromaKeyMask[0]/255.0;
                            comps[1] = chromaKeyMask[2]/255.0;
                            comps[2] = chromaKeyMask[4]/255.0;
                            comps[3] = chromaKeyMask[6]/255.0;

                            PdfColorUtility.ConvertCmykToRgb(comps, 0, ref r, ref g, ref b);

                            mask1[0] = (int) (r*255 + 0.5);
                            mask1[2] = (int) (g*255 + 0.5);
                            mask1[4] = (int) (b*255 + 0.5);

                            comps[0] = chromaKeyMask[1]/255.0;
                            comps[1] = chromaKeyMask[3]/255.0;
                            comps[2] = chromaKeyMask[5]/255.0;
                            comps[3] = chromaKeyMask[7]/255.0;

                            PdfColorUtility.ConvertCmykToRgb(comps, 0, ref r, ref g, ref b);

                            mask1[1] = (int) (r*255 + 0.5);
                            mask1[3] = (int) (g*255 + 0.5);
                            mask1[5] = (int) (b*255 + 0.5);

                            for (int k = 0; k < 6; k += 2)
                            {
                                if (mask1[k] > mask1[k + 1])
                                {
                                    int t = mask1[k];
                                    mask1[k] = mask1[k + 1];
                                    mask1[k + 1] = t;
                                }
                            }

                            chromaKeyMask = mask1;
                        }
                    }
                    else
                    {
                        handlerHeader = null;
                    }
                    break;
                case PdfColorSpaceType.Gray:
                case PdfColorSpaceType.CalGray:
                    switch (handlerHeader.BitsPerComponent)
                    {
                        case 1:
                            // 1-bit gray is given a two-entry palette of 4-byte entries: three
                            // color bytes, then alpha.
                            palette = new byte[] {0, 0, 0, 255, 255, 255, 255, 255};

                            // The key values are clamped to the indices 0 and 1 and then zero the
                            // alpha of the keyed entries; for example, key [1, 1] makes white
                            // transparent. The key is consumed here, so the color-key merge at the
                            // end does not run.
                            if (chromaKeyMask != null)
                            {
                                if (chromaKeyMask[0] > 1)
                                {
                                    chromaKeyMask[0] = 1;
                                }
                                else if (chromaKeyMask[0] < 0)
                                {
                                    chromaKeyMask[0] = 0;
                                }

                                if (chromaKeyMask[1] > 1)
                                {
                                    chromaKeyMask[1] = 1;
                                }
                                else if (chromaKeyMask[1] < 0)
                                {
                                    chromaKeyMask[1] = 0;
                                }

                                palette[4*chromaKeyMask[0] + 3] = 0;
                                palette[4*chromaKeyMask[1] + 3] = 0;

                                chromaKeyMask = null;
                            }

                            // Only a decoded mask image makes the bits expand to 4-byte pixels
                            // through OpenDevice. Otherwise the image stays 1-bit with the palette
                            // attached and rows optionally padded.
                            if (maskPresent && handlerHeader.Mask != null && handlerHeader.Mask.ImageStream != null)
                            {
                                handlerHeader = OpenDevice(handlerHeader, palette);
                            }
                            else
                            {
                                handlerHeader.Palette = palette;

                                if (reasonHeader)
                                {
                                    handlerHeader = HideDialog(handlerHeader);
                                }
                            }
                            break;
                        case 2:
                            // 2-bit gray always stays paletted with a four-entry gray ramp, even
                            // when a mask is present.
                            palette = new byte[] {0x0, 0x0, 0x0, 255, 0x55, 0x55, 0x55, 255, 0xAA, 0xAA, 0xAA, 255, 0xFF, 0xFF, 0xFF, 255};
                            handlerHeader.Palette = palette;

                            if (reasonHeader)
                            {
                                handlerHeader = HideDialog(handlerHeader);
                            }

                            break;
                        case 4:
                            // 4-bit gray uses a sixteen-entry gray ramp and is expanded to 4-byte
                            // pixels only when a decoded mask image exists.
                            palette = new byte[]
                                          {
                                              0x0, 0x0, 0x0, 255, 0x11, 0x11, 0x11, 255, 0x22, 0x22, 0x22, 255, 0x33, 0x33, 0x33, 255, 0x44, 0x44, 0x44, 255, 0x55, 0x55, 0x55, 255, 0x66, 0x66, 0x66, 255,
                                              0x77, 0x77, 0x77, 255, 0x88, 0x88, 0x88, 255, 0x99, 0x99, 0x99, 255, 0xAA, 0xAA, 0xAA, 255, 0xBB, 0xBB, 0xBB, 255, 0xCC, 0xCC, 0xCC, 255, 0xDD, 0xDD, 0xDD, 255,
                                              0xEE, 0xEE, 0xEE, 255, 0xFF, 0xFF, 0xFF, 255
                                          };

                            if (maskPresent && handlerHeader.Mask != null && handlerHeader.Mask.ImageStream != null)
                            {
                                handlerHeader = SaveQueue(handlerHeader, palette);
                            }
                            else
                            {
                                handlerHeader.Palette = palette;

                                if (reasonHeader)
                                {
                                    handlerHeader = HideDialog(handlerHeader);
                                }
                            }

                            break;
                        case 8:
                        case 16:
                            // 16-bit gray is first reduced to its high byte, so both depths then
                            // share the identity gray palette, where entry i is (i, i, i, 255).
                            if (handlerHeader.BitsPerComponent == 16)
                            {
                                handlerHeader = DeletePath(handlerHeader, reasonHeader);
                            }

                            palette = new byte[1024];

                            int m = 0;

                            for (int i = 0; i < 256; i++)
                            {
                                m = 4*i;
                                palette[m] = palette[m + 1] = palette[m + 2] = (byte) i;
                                palette[m + 3] = 255;
                            }

                            if (maskPresent)
                            {
                                // With alpha needed, every byte is expanded to a 4-byte pixel. A
                                // gray key [a, b] is repeated as [a, b, a, b, a, b] so
                                // BuildPartition can test all three channels.
                                handlerHeader = ToggleAspect(handlerHeader, palette);

                                if (chromaKeyMask != null)
                                {
                                    chromaKeyMask = new[] {chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[0], chromaKeyMask[1]};
                                }
                            }
                            else
                            {
                                handlerHeader.Palette = palette;

                                if (reasonHeader)
                                {
                                    handlerHeader = HideDialog(handlerHeader);
                                }
                            }
                            break;
                        default:
                            handlerHeader = null;
                            break;
                    }

                    break;
                case PdfColorSpaceType.Indexed:
                    // Without a key, [256, 256] lies above every 8-bit index, so every palette
                    // entry stays opaque. With a key, indices within [min, max] get alpha 0.
                    bool chromaKeyMaskIsNull = chromaKeyMask == null;

                    if (chromaKeyMask == null)
                    {
                        chromaKeyMask = new[] {256, 256};
                    }

                    int mc = 0; // Mask counter
                    PdfIndexedColorSpace indexedColorSpace = cs as PdfIndexedColorSpace;
                    indexedColorSpace.Init();
                    byte[] ct = indexedColorSpace.RgbColorTable;
                    int i1 = 0;

                    int ncolors = indexedColorSpace.ColorCount;
                    // The palette is capped at 256 entries and at the size of the RGB table; for
                    // example, 300 colors with a 600-byte table give 200 entries, and the
                    // remaining slots stay zero.
                    ncolors = Math.Min(256, Math.Min(ncolors, ct.Length/3));

                    palette = new byte[1024];

                    ncolors *= 4;

                    for (int i = 0; i < ncolors; i += 4)
                    {
                        Buffer.BlockCopy(ct, i1, palette, i, 3);
                        palette[i + 3] = mc < chromaKeyMask[0] || mc > chromaKeyMask[1] ? (byte) 255 : (byte) 0;
                        i1 += 3;
                        mc++;
                    }

                    // Only alpha from a mask image with no key expands the indices to 4-byte
                    // pixels, swapping R and B in the palette first when requested. Otherwise the
                    // key, already carried by palette alpha, is cleared and maskPresent is reset
                    // so no final merge runs.
                    if (maskPresent && chromaKeyMaskIsNull)
                    {
                        if (timerID)
                        {
                            int paletteLength = palette.Length;

                            for (int i = 0; i < paletteLength; i += 4)
                            {
                                byte b = palette[i];

                                palette[i] = palette[i + 2];
                                palette[i + 2] = b;
                            }
                        }

                        switch (handlerHeader.BitsPerComponent)
                        {
                            case 1:
                                handlerHeader = OpenDevice(handlerHeader, palette);
                                break;
                            case 2:
                                handlerHeader = OpenToolbar(handlerHeader, palette);
                                break;
                            case 4:
                                handlerHeader = SaveQueue(handlerHeader, palette);
                                break;
                            case 8:
                                handlerHeader = ToggleAspect(handlerHeader, palette);
                                break;
                        }
                    }
                    else
                    {
                        handlerHeader.ChromaKeyMask = null;
                        maskPresent = false;
                        handlerHeader.Palette = palette;

                        if (reasonHeader)
                        {
                            handlerHeader = HideDialog(handlerHeader);
                        }
                    }
                    break;
                case PdfColorSpaceType.Separation:
                    // Separation builds its palette by converting tints: 0 and 1 for 1-bit data,
                    // or i/255 for 256 entries for 8-bit data. Any other depth leaves the palette
                    // null.
                    PdfSeparationColorSpace sec = cs as PdfSeparationColorSpace;
                    double[] cs1 = new double[1];

                    switch (handlerHeader.BitsPerComponent)
                    {
                        case 1:
                            palette = new byte[8];
                            cs1[0] = 0;
                            sec.ConvertToRgb(cs1, 0, palette, 0);
                            palette[3] = 255;
                            cs1[0] = 1;
                            sec.ConvertToRgb(cs1, 0, palette, 4);
                            palette[7] = 255;
                            break;
                        case 8:
                            palette = new byte[1024];

                            for (int i = 0; i < 256; i++)
                            {
                                cs1[0] = i/255.0;
                                sec.ConvertToRgb(cs1, 0, palette, i*4);
                                palette[i*4 + 3] = 255;
                            }
                            break;
                    }

                    if (maskPresent)
                    {
                        handlerHeader = ToggleAspect(handlerHeader, palette);
                    }
                    else
                    {
                        handlerHeader.Palette = palette;

                        if (reasonHeader)
                        {
                            handlerHeader = HideDialog(handlerHeader);
                        }
                    }
                    break;
                case PdfColorSpaceType.DeviceN:
                    PdfDeviceNColorSpace deviceN = cs as PdfDeviceNColorSpace;
                    double[] nc = new double[deviceN.ColorComponentCount];

                    palette = new byte[1024];

                    // Single-component DeviceN uses the same 256-tint palette as Separation and
                    // follows the same paletted or expanded path.
                    if (deviceN.ColorComponentCount == 1)
                    {
                        for (int i = 0; i < 256; i++)
                        {
                            nc[0] = i/255.0;
                            deviceN.ConvertToRgb(nc, 0, palette, i*4);
                            palette[i*4 + 3] = 255;
                        }

                        if (maskPresent)
                        {
                            handlerHeader = ToggleAspect(handlerHeader, palette);
                        }
                        else
                        {
                            handlerHeader.Palette = palette;

                            if (reasonHeader)
                            {
                                handlerHeader = HideDialog(handlerHeader);
                            }
                        }
                    }
                    else
                    {
                        // Several DeviceN components are converted pixel by pixel from the first
                        // strip into 3 or 4 bytes per pixel, with no padding or swap. For example,
                        // with four components and width 10, pixel (2, 1) reads from offset (10 +
                        // 2) * 4 = 48.
                        deviceN.PrepareForImageColorConversion();
                        int width = handlerHeader.Width;
                        int height = handlerHeader.Height;
                        byte[] pixels = ((PdfImageStream) handlerHeader.ImageStream).Strips[0];
                        int cspp = maskPresent ? 4 : 3;
                        byte[] pixels1 = new byte[width*height*cspp];
                        int ncc = deviceN.ColorComponentCount;

                        for (int j = 0; j < height; j++)
                        {
                            for (int i = 0; i < width; i++)
                            {
                                int pr = (j*width + i)*ncc;

                                // Convert separation color to full color space RGB.
                                pixels1[(j*width + i)*cspp + cspp - 1] = 255;
                                // The last byte of each output pixel is preset to 255 before the
                                // conversion writes the color, so with 4 bytes per pixel it ends
                                // up as opaque alpha.
                                deviceN.ConvertImageSamplesToRgb(pixels, pr, ncc, pixels1, (j*width + i)*cspp);
                            }
                        }

                        ((PdfImageStream) handlerHeader.ImageStream).Strips[0] = pixels1;
                    }

                    break;
                case PdfColorSpaceType.Lab:
                    if (handlerHeader.BitsPerComponent == 8)
                    {
                        // Only 8-bit Lab is converted, through CloneDevice; other depths yield
                        // null.
                        handlerHeader = CloneDevice(handlerHeader, maskPresent || messageToken, timerID, reasonHeader);
                    }
                    else
                    {
                        handlerHeader = null;
                    }
                    break;
                default:
                    handlerHeader = null;
                    break;
            }

            // The merges below work on 4-byte pixels. A mask's depth selects the merge: 1, 8 or 16
            // bits, where 16-bit masks are first cut to their high byte. Without a mask image, a
            // key of at least six values clears alpha on matching pixels.
            if (maskPresent && handlerHeader != null)
            {
                if (handlerHeader.Mask != null && handlerHeader.Mask.ImageStream != null)
                {
                    switch (handlerHeader.Mask.BitsPerComponent)
                    {
                        case 1:
                            handlerHeader = EnableContext(handlerHeader, uriMap);
                            break;
                        case 8:
                            handlerHeader = BatchBuildXmlFile(handlerHeader);
                            break;
                        case 16:
                            handlerHeader = ChangeEditor(handlerHeader);
                            break;
                    }
                }
                else if (chromaKeyMask != null && chromaKeyMask.Length >= 6)
                {
                    handlerHeader = BuildPartition(handlerHeader, chromaKeyMask);
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Widens 3-byte pixels to 4 bytes with alpha 255 and then optionally swaps bytes 0 and 2;
        /// for example, 10, 20, 30 becomes 30, 20, 10, 255. The input is walked in steps of 3 to
        /// its end and the output has exactly width times height times 4 bytes.
        /// </summary>
        private static PdfVisualImage SelectAssistant(PdfVisualImage handlerHeader, bool timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            byte[] pbgraData = new byte[handlerHeader.Width*handlerHeader.Height*4];

            int k = 0;

            for (int i = 0; i < data.Length; i += 3)
            {
                Buffer.BlockCopy(data, i, pbgraData, k, 3);
                pbgraData[k + 3] = 255;
                k += 4;
            }

            stream.Strips[0] = pbgraData;

            if (timerID)
            {
                for (int i = 0; i < pbgraData.Length; i += 4)
                {
                    byte b = pbgraData[i];

                    pbgraData[i] = pbgraData[i + 2];
                    pbgraData[i + 2] = b;
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Turns 16-bit RGB into 8-bit RGB by keeping bytes 0, 2 and 4 of each 6-byte pixel, which
        /// are the high bytes of the big-endian samples. Source rows are width times 6 bytes.
        /// Destination rows are width times 3 bytes, or rounded up to a multiple of 4 when uriMap
        /// is set, e.g. width 5 gives 15, padded to 16.
        /// </summary>
        private static PdfVisualImage ReplaceFile(PdfVisualImage handlerHeader, bool timerID, bool uriMap)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            int srcComponentLength = handlerHeader.Width*6;
            int dstComponentLength = handlerHeader.Width*3;

            if (uriMap)
            {
                dstComponentLength = (dstComponentLength + 3)/4*4;
            }

            byte[] pixels = new byte[dstComponentLength*handlerHeader.Height];

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    int ss = j*srcComponentLength + 6*i;
                    int sd = j*dstComponentLength + 3*i;

                    pixels[sd] = data[ss];
                    pixels[sd + 1] = data[ss + 2];
                    pixels[sd + 2] = data[ss + 4];
                }
            }

            stream.Strips[0] = pixels;

            // BitsPerComponent is lowered to 8 so later steps and the consumer read the narrowed
            // layout.
            handlerHeader.BitsPerComponent = 8;

            if (timerID)
            {
                for (int j = 0; j < handlerHeader.Height; j++)
                {
                    for (int i = 0; i < handlerHeader.Width; i++)
                    {
                        int pr = j*dstComponentLength + 3*i;

                        byte b = pixels[pr];

                        pixels[pr] = pixels[pr + 2];
                        pixels[pr + 2] = b;
                    }
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Expands 4-bit RGB to 8-bit RGB. Each source row holds (width * 3 + 1) / 2 bytes; for
        /// example, width 3 needs 36 bits, stored as 5 bytes. A pixel spans 1.5 bytes, so its
        /// nibbles alternate between starting at a high and at a low half.
        /// </summary>
        private static PdfVisualImage ShowDockingPane(PdfVisualImage handlerHeader, bool timerID, bool uriMap)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            int bufferSize = (handlerHeader.Width*3 + 1)/2;
            int bitmapRowSize = handlerHeader.Width*3;

            if (uriMap)
            {
                bitmapRowSize = (bitmapRowSize + 3)/4*4;
            }

            byte[] pixels = new byte[bitmapRowSize*handlerHeader.Height];

            byte R, G, B;

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                int k = 0;

                bool toggle = false;

                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    // Odd pixels start at the low nibble and take both nibbles of the next byte,
                    // so k advances twice. Even pixels take the high and low nibble, then the next
                    // high nibble. Multiplying by 17 maps 0 to 15 onto 0 to 255, e.g. 0xA gives
                    // 170.
                    if (toggle)
                    {
                        R = (byte) ((data[j*bufferSize + k] & 0xF)*17);
                        G = (byte) ((data[j*bufferSize + k + 1] >> 4 & 0xF)*17);
                        B = (byte) ((data[j*bufferSize + k + 1] & 0xF)*17);

                        k++;
                    }
                    else
                    {
                        R = (byte) ((data[j*bufferSize + k] >> 4 & 0xF)*17);
                        G = (byte) ((data[j*bufferSize + k] & 0xF)*17);
                        B = (byte) ((data[j*bufferSize + k + 1] >> 4 & 0xF)*17);
                    }

                    k++;

                    toggle = !toggle;

                    int pr = j*bitmapRowSize + 3*i;

                    pixels[pr] = R;
                    pixels[pr + 1] = G;
                    pixels[pr + 2] = B;
                }
            }

            stream.Strips[0] = pixels;

            if (timerID)
            {
                for (int j = 0; j < handlerHeader.Height; j++)
                {
                    for (int i = 0; i < handlerHeader.Width; i++)
                    {
                        int pr = j*bitmapRowSize + 3*i;

                        byte b = pixels[pr];

                        pixels[pr] = pixels[pr + 2];
                        pixels[pr + 2] = b;
                    }
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Expands 1-bit RGB to 8-bit RGB, mapping each bit to 0 or 255 and reading three bits per
        /// pixel. bsr.Init runs at the start of every row, and rows are optionally padded to a
        /// multiple of 4 bytes.
        /// </summary>
        private static PdfVisualImage GenerateMenuItem(PdfVisualImage handlerHeader, bool timerID, bool uriMap)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            int bitmapRowSize = handlerHeader.Width*3;

            if (uriMap)
            {
                bitmapRowSize = (bitmapRowSize + 3)/4*4;
            }

            byte[] pixels = new byte[bitmapRowSize*handlerHeader.Height];

            BitStreamReader bsr = new BitStreamReader(new PdfMemoryStream(stream.Strips[0]));

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                bsr.Init();

                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    byte R = (byte) (bsr.ReadBits(1)*255);

                    byte G = (byte) (bsr.ReadBits(1)*255);

                    byte B = (byte) (bsr.ReadBits(1)*255);

                    int pr = j*bitmapRowSize + 3*i;

                    pixels[pr] = R;
                    pixels[pr + 1] = G;
                    pixels[pr + 2] = B;
                }
            }

            stream.Strips[0] = pixels;

            if (timerID)
            {
                for (int j = 0; j < handlerHeader.Height; j++)
                {
                    for (int i = 0; i < handlerHeader.Width; i++)
                    {
                        int pr = j*bitmapRowSize + 3*i;

                        byte b = pixels[pr];

                        pixels[pr] = pixels[pr + 2];
                        pixels[pr + 2] = b;
                    }
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Pads 8-bit RGB rows to a multiple of 4 bytes, e.g. width 5 gives 15 bytes padded to 16,
        /// and copies rows only when padding is actually needed. The optional swap then walks the
        /// data bytes of each row inside the padded stride.
        /// </summary>
        private static PdfVisualImage EditToolbar(PdfVisualImage handlerHeader, bool timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;

            int bitmapRowSize = (handlerHeader.Width*3 + 3)/4*4;
            int dataRowSize = handlerHeader.Width*3;

            if (bitmapRowSize != dataRowSize)
            {
                byte[] data = stream.Strips[0];
                byte[] pixels = new byte[bitmapRowSize*handlerHeader.Height];

                for (int j = 0; j < handlerHeader.Height; j++)
                {
                    Buffer.BlockCopy(data, j*dataRowSize, pixels, j*bitmapRowSize, dataRowSize);
                }

                stream.Strips[0] = pixels;
            }

            if (timerID)
            {
                byte[] data = stream.Strips[0];

                for (int j = 0; j < handlerHeader.Height; j++)
                {
                    for (int i = 0; i < dataRowSize; i += 3)
                    {
                        int pr = j*bitmapRowSize + i;

                        byte b = data[pr];

                        data[pr] = data[pr + 2];
                        data[pr + 2] = b;
                    }
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Reduces 16-bit gray to 8 bits by keeping the first byte of each 2-byte sample. With
        /// timerID set, rows are padded to a multiple of 4, e.g. width 6 gives 8. BitsPerComponent
        /// becomes 8.
        /// </summary>
        private static PdfVisualImage DeletePath(PdfVisualImage handlerHeader, bool timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            int srcComponentLength = handlerHeader.Width*2;
            int dstComponentLength = handlerHeader.Width;

            if (timerID)
            {
                dstComponentLength = (dstComponentLength + 3)/4*4;
            }

            byte[] pixels = new byte[dstComponentLength*handlerHeader.Height];

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    int ss = j*srcComponentLength + 2*i;
                    int sd = j*dstComponentLength + i;

                    pixels[sd] = data[ss];
                }
            }

            stream.Strips[0] = pixels;

            handlerHeader.BitsPerComponent = 8;

            return handlerHeader;
        }

        /// <summary>
        /// Expands 1-bit indices into 4-byte palette entries. Rows hold (width + 7) / 8 bytes, most
        /// significant bit first; for example, pixel 10 reads byte 1 shifted right by 5.
        /// </summary>
        private static PdfVisualImage OpenDevice(PdfVisualImage handlerHeader, byte[] timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            byte[] pixels = new byte[handlerHeader.Width*handlerHeader.Height*4];
            int bufferSize = (handlerHeader.Width + 7)/8;

            int index = 0;

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    index = (data[j*bufferSize + i/8] >> (7 - i%8)) & 1;

                    Buffer.BlockCopy(timerID, 4*index, pixels, 4*(j*handlerHeader.Width + i), 4);
                }
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Expands 2-bit indices into 4-byte palette entries, four per byte with the highest pair
        /// first; for example, pixel 5 reads byte 1 shifted right by 4.
        /// </summary>
        private static PdfVisualImage OpenToolbar(PdfVisualImage handlerHeader, byte[] timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            byte[] pixels = new byte[handlerHeader.Width*handlerHeader.Height*4];
            int bufferSize = (handlerHeader.Width + 3)/4;

            int index = 0;

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    index = (data[j*bufferSize + i/4] >> (6 - 2*(i%4))) & 0x3;

                    Buffer.BlockCopy(timerID, 4*index, pixels, 4*(j*handlerHeader.Width + i), 4);
                }
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Expands 4-bit indices into 4-byte palette entries, two per byte with the high nibble
        /// first; for example, pixel 3 reads the low nibble of byte 1.
        /// </summary>
        private static PdfVisualImage SaveQueue(PdfVisualImage handlerHeader, byte[] timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            byte[] pixels = new byte[handlerHeader.Width*handlerHeader.Height*4];
            int bufferSize = (handlerHeader.Width + 1)/2;

            int index = 0;

            for (int j = 0; j < handlerHeader.Height; j++)
            {
                for (int i = 0; i < handlerHeader.Width; i++)
                {
                    index = (data[j*bufferSize + i/2] >> (4 - 4*(i%2))) & 0xF;

                    Buffer.BlockCopy(timerID, 4*index, pixels, 4*(j*handlerHeader.Width + i), 4);
                }
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Treats every byte of the first strip as an 8-bit palette index and copies its 4-byte
        /// entry. The output is sized width times height times 4, so the strip must hold exactly
        /// width times height bytes.
        /// </summary>
        private static PdfVisualImage ToggleAspect(PdfVisualImage handlerHeader, byte[] timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] data = stream.Strips[0];
            byte[] pixels = new byte[handlerHeader.Width*handlerHeader.Height*4];

            for (int i = 0; i < data.Length; i++)
            {
                Buffer.BlockCopy(timerID, 4*data[i], pixels, 4*i, 4);
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Pads packed index rows to a multiple of 4 bytes; for example, 1-bit width 20 gives 3
        /// bytes padded to 4. Depths other than 1, 2, 4 and 8 give a row length of 0 and leave the
        /// data unchanged.
        /// </summary>
        private static PdfVisualImage HideDialog(PdfVisualImage handlerHeader)
        {
            int dataLength = 0;

            switch (handlerHeader.BitsPerComponent)
            {
                case 8:
                    dataLength = handlerHeader.Width;
                    break;
                case 4:
                    dataLength = (handlerHeader.Width + 1)/2;
                    break;
                case 2:
                    dataLength = (handlerHeader.Width + 3)/4;
                    break;
                case 1:
                    dataLength = (handlerHeader.Width + 7)/8;
                    break;
            }

            int bitmapRowSize = (dataLength + 3)/4*4;

            if (dataLength != bitmapRowSize)
            {
                PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
                byte[] data = stream.Strips[0];
                byte[] pixels = new byte[bitmapRowSize*handlerHeader.Height];

                for (int j = 0; j < handlerHeader.Height; j++)
                {
                    Buffer.BlockCopy(data, j*dataLength, pixels, j*bitmapRowSize, dataLength);
                }

                stream.Strips[0] = pixels;
            }

            return handlerHeader;
        }

        /// <summary>
        /// Converts 3-byte samples through a new PdfCalRgbColorSpace into 3 or 4 bytes per pixel.
        /// It follows the same rules as ToggleQueue: alpha 255 when timerID is set, padding only
        /// for 3-byte output when reasonHeader is set, and an optional swap of bytes 0 and 2.
        /// </summary>
        private static PdfVisualImage CopyDevice(PdfVisualImage handlerHeader, bool timerID, bool uriMap, bool reasonHeader)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;

            int width = handlerHeader.Width;
            int height = handlerHeader.Height;

            int componentsLength = timerID ? 4 : 3;
            byte[] comps = new byte[componentsLength];

            if (timerID)
            {
                comps[3] = 255;
            }

            int pixelStrideLength = width*componentsLength;

            if (reasonHeader && !timerID)
            {
                pixelStrideLength = (width*3 + 3)/4*4;
            }

            int dataStrideLength = width*3;

            byte[] pixels = new byte[pixelStrideLength*height];
            byte[] pixels1 = stream.Strips[0];

            double[] cspComps = new double[3];

            PdfCalRgbColorSpace cs = new PdfCalRgbColorSpace();

            for (int j = 0; j < height; j++)
            {
                int sr = j*dataStrideLength;
                int pr = j*pixelStrideLength;

                for (int i = 0, k = 0; i < dataStrideLength; i += 3, k += componentsLength)
                {
                    cspComps[0] = pixels1[sr + i]/255.0;
                    cspComps[1] = pixels1[sr + i + 1]/255.0;
                    cspComps[2] = pixels1[sr + i + 2]/255.0;

                    cs.ConvertToRgb(cspComps, 0, comps, 0);

                    Buffer.BlockCopy(comps, 0, pixels, pr + k, componentsLength);
                }
            }

            if (uriMap)
            {
                int maxPByteIndex = width*componentsLength;

                for (int j = 0; j < height; j++)
                {
                    int pr = j*pixelStrideLength;

                    for (int i = 0; i < maxPByteIndex; i += componentsLength)
                    {
                        int index = (pr + i);
                        byte b = pixels[index];
                        pixels[index] = pixels[index + 2];
                        pixels[index + 2] = b;
                    }
                }
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Converts 4-byte CMYK pixels to RGB. Output is 4 bytes per pixel with alpha 255 when
        /// timerID is set, otherwise 3 bytes, with rows padded to a multiple of 4 when reasonHeader
        /// is set, e.g. width 5 gives 15 padded to 16. Channels are rounded by adding 0.5, so 0.5
        /// becomes 128.
        /// </summary>
        private static PdfVisualImage ToggleQueue(PdfVisualImage handlerHeader, bool timerID, bool uriMap, bool reasonHeader)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;

            int width = handlerHeader.Width;
            int height = handlerHeader.Height;

            int componentsLength = timerID ? 4 : 3;
            byte[] comps = new byte[componentsLength];

            if (timerID)
            {
                comps[3] = 255;
            }

            int pixelStrideLength = width*componentsLength;

            if (reasonHeader && !timerID)
            {
                pixelStrideLength = (width*3 + 3)/4*4;
            }

            int dataStrideLength = width*4;

            byte[] pixels = new byte[pixelStrideLength*height];
            byte[] pixels1 = stream.Strips[0];

            double[] cspComps = new double[4];

            double r = 0;
            double g = 0;
            double b = 0;

            for (int j = 0; j < height; j++)
            {
                int sr = j*dataStrideLength;
                int pr = j*pixelStrideLength;

                for (int i = 0, k = 0; i < dataStrideLength; i += 4, k += componentsLength)
                {
                    cspComps[0] = pixels1[sr + i]/255.0;
                    cspComps[1] = pixels1[sr + i + 1]/255.0;
                    cspComps[2] = pixels1[sr + i + 2]/255.0;
                    cspComps[3] = pixels1[sr + i + 3]/255.0;

                    PdfColorUtility.ConvertCmykToRgb(cspComps, 0, ref r, ref g, ref b);

                    comps[0] = (byte) (r*255 + 0.5);
                    comps[1] = (byte) (g*255 + 0.5);
                    comps[2] = (byte) (b*255 + 0.5);

                    Buffer.BlockCopy(comps, 0, pixels, pr + k, componentsLength);
                }
            }

            // The swap exchanges bytes 0 and 2 of each output pixel, within the data part of each
            // possibly padded row.
            if (uriMap)
            {
                int maxPByteIndex = width*componentsLength;

                for (int j = 0; j < height; j++)
                {
                    int pr = j*pixelStrideLength;

                    for (int i = 0; i < maxPByteIndex; i += componentsLength)
                    {
                        int index = (pr + i);

                        byte b1 = pixels[index];
                        pixels[index] = pixels[index + 2];
                        pixels[index + 2] = b1;
                    }
                }
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Converts 8-bit Lab to RGB with the same output layout as ToggleQueue. L is scaled from 0
        /// to 255 onto 0 to 100 and a and b are shifted by -128; for example, bytes 255, 128, 128
        /// give L 100, a 0, b 0.
        /// </summary>
        private static PdfVisualImage CloneDevice(PdfVisualImage handlerHeader, bool timerID, bool uriMap, bool reasonHeader)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;

            int width = handlerHeader.Width;
            int height = handlerHeader.Height;

            int componentsLength = timerID ? 4 : 3;
            byte[] comps = new byte[componentsLength];

            if (timerID)
            {
                comps[3] = 255;
            }

            int pixelStrideLength = width*componentsLength;

            if (reasonHeader && !timerID)
            {
                pixelStrideLength = (width*3 + 3)/4*4;
            }

            int dataStrideLength = width*3;

            byte[] pixels = new byte[pixelStrideLength*height];
            byte[] pixels1 = stream.Strips[0];

            double[] cspComps = new double[3];

            PdfLabColorSpace cs = new PdfLabColorSpace();

            for (int j = 0; j < height; j++)
            {
                int sr = j*dataStrideLength;
                int pr = j*pixelStrideLength;

                for (int i = 0, k = 0; i < dataStrideLength; i += 3, k += componentsLength)
                {
                    cspComps[0] = pixels1[sr + i]/255.0*100;
                    cspComps[1] = pixels1[sr + i + 1] - 128;
                    cspComps[2] = pixels1[sr + i + 2] - 128;

                    cs.ConvertToRgb(cspComps, 0, comps, 0);

                    Buffer.BlockCopy(comps, 0, pixels, pr + k, componentsLength);
                }
            }

            if (uriMap)
            {
                int maxPByteIndex = width*componentsLength;

                for (int j = 0; j < height; j++)
                {
                    int pr = j*pixelStrideLength;

                    for (int i = 0; i < maxPByteIndex; i += componentsLength)
                    {
                        int index = (pr + i);

                        byte b = pixels[index];
                        pixels[index] = pixels[index + 2];
                        pixels[index + 2] = b;
                    }
                }
            }

            stream.Strips[0] = pixels;

            return handlerHeader;
        }

        /// <summary>
        /// Clears alpha on every 4-byte pixel whose bytes 0, 1 and 2 lie within the key's pairs, in
        /// that order. For example, key [0, 10, 0, 10, 0, 10] makes pixels with all three bytes at
        /// 10 or below transparent.
        /// </summary>
        private static PdfVisualImage BuildPartition(PdfVisualImage handlerHeader, int[] timerID)
        {
            PdfImageStream stream = handlerHeader.ImageStream as PdfImageStream;
            byte[] pixels = stream.Strips[0];

            for (int i = 0; i < pixels.Length; i += 4)
            {
                if (pixels[i] >= timerID[0] && pixels[i] <= timerID[1] &&
                    pixels[i + 1] >= timerID[2] && pixels[i + 1] <= timerID[3] &&
                    pixels[i + 2] >= timerID[4] && pixels[i + 2] <= timerID[5])
                {
                    pixels[i + 3] = 0;
                }
            }

            return handlerHeader;
        }

        /// <summary>
        /// Merges a 1-bit mask into the alpha bytes of 4-byte pixels. When the image is larger in
        /// either dimension, the mask is resampled to an 8-bit mask at image size. When the image
        /// is smaller, the image is resampled to mask size and its width and height are updated.
        /// </summary>
        private static PdfVisualImage EnableContext(PdfVisualImage handlerHeader, bool timerID)
        {
            PdfImageStream imageStream = handlerHeader.ImageStream as PdfImageStream;
            byte[] pixels = imageStream.Strips[0];
            byte[] maskPixels = (handlerHeader.Mask.ImageStream as PdfImageStream).Strips[0];

            int bitmapHeight = handlerHeader.Height;
            int bitmapWidth = handlerHeader.Width;

            bool maskDepth8 = false;

            // Exist cases where image width and height != mask image width and image height. 
            // For such case we should correct resize image or mask or both for mask application. 
            if (bitmapWidth != handlerHeader.Mask.Width || bitmapHeight != handlerHeader.Mask.Height)
            {
                // Resize mask only(currently supported case).
                if (bitmapWidth > handlerHeader.Mask.Width || bitmapHeight > handlerHeader.Mask.Height)
                {
                    // For such case we can resize mask to image size.
                    maskPixels = UnregisterTreeNode(maskPixels, handlerHeader.Mask.Width, handlerHeader.Mask.Height, bitmapWidth, bitmapHeight);
                    maskDepth8 = true;
                }
                else if (bitmapWidth < handlerHeader.Mask.Width || bitmapHeight < handlerHeader.Mask.Height)
                {
                    // For such case we can resized the image.
                    if (bitmapWidth < 16 || bitmapHeight < 16)
                    {
                        // Images under 16 pixels on either side are interpolated bilinearly by
                        // ReduceDisk, and larger ones use nearest-neighbour sampling by
                        // ToggleSelection. Both return 4 bytes per pixel with alpha 255.
                        pixels = ReduceDisk(pixels, bitmapWidth, bitmapHeight, handlerHeader.Mask.Width, handlerHeader.Mask.Height);
                    }
                    else
                    {
                        pixels = ToggleSelection(pixels, bitmapWidth, bitmapHeight, handlerHeader.Mask.Width, handlerHeader.Mask.Height);
                    }

                    imageStream.Strips[0] = pixels;

                    bitmapWidth = handlerHeader.Width = handlerHeader.Mask.Width;
                    bitmapHeight = handlerHeader.Height = handlerHeader.Mask.Height;
                }
                else
                {
                    // Combined case.
                    maskPixels = UnregisterTreeNode(maskPixels, handlerHeader.Mask.Width, handlerHeader.Mask.Height, bitmapWidth, bitmapHeight);
                    maskDepth8 = true;
                }
            }

            // An upscaled mask supplies one alpha byte per pixel. A 1-bit mask instead has rows of
            // (width + 7) / 8 bytes, and each bit becomes alpha 0 or 255.
            if (maskDepth8)
            {
                for (int j = 0; j < bitmapHeight; j++)
                {
                    int pstr = j*bitmapWidth;

                    for (int i = 0; i < bitmapWidth; i++)
                    {
                        pixels[4*(pstr + i) + 3] = maskPixels[pstr + i];
                    }
                }
            }
            else
            {
                int ms = (bitmapWidth + 7)/8;

                for (int j = 0; j < bitmapHeight; j++)
                {
                    int pr = j*bitmapWidth;
                    int mr = j*ms;

                    for (int i = 0; i < bitmapWidth; i++)
                    {
                        int bit = maskPixels[mr + i/8];
                        pixels[4*(pr + i) + 3] = (byte) (255*((bit >> (7 - i%8)) & 1));
                    }
                }
            }

            // Mask with depth 1 and bitmap width and height == mask width and height. 
            if (bitmapWidth == handlerHeader.Mask.Width && bitmapHeight == handlerHeader.Mask.Height)
            {
                // When image and mask sizes now agree, the bits are written again and Mask is
                // cleared. After a mask upscale the sizes still differ, so Mask stays attached.
                int ms = (bitmapWidth + 7)/8;

                for (int j = 0; j < bitmapHeight; j++)
                {
                    int pr = j*bitmapWidth;
                    int mr = j*ms;

                    for (int i = 0; i < bitmapWidth; i++)
                    {
                        int bit = maskPixels[mr + i/8];
                        pixels[4*(pr + i) + 3] = (byte) (255*((bit >> (7 - i%8)) & 1));
                    }
                }

                handlerHeader.Mask = null;
            }

            return handlerHeader;
        }

        /// <summary>
        /// Merges an 8-bit mask into alpha. A mask smaller in either dimension is resampled
        /// bilinearly, a 1x1 image is replicated to mask size, and a smaller image under 16 pixels
        /// on a side is interpolated up. Otherwise the mask is resampled to the image size. Mask is
        /// always cleared afterwards.
        /// </summary>
        private static PdfVisualImage BatchBuildXmlFile(PdfVisualImage handlerHeader)
        {
            PdfImageStream imageStream = handlerHeader.ImageStream as PdfImageStream;
            byte[] pixels = imageStream.Strips[0];
            byte[] maskPixels = (handlerHeader.Mask.ImageStream as PdfImageStream).Strips[0];

            int bitmapHeight = handlerHeader.Height;
            int bitmapWidth = handlerHeader.Width;

            // Exist cases where image width and height != mask image width and image height. 
            // For such case we should correct resize image or mask or both for mask application. 
            if (bitmapWidth != handlerHeader.Mask.Width || bitmapHeight != handlerHeader.Mask.Height)
            {
                // Resize mask only(currently supported case).
                if (bitmapWidth > handlerHeader.Mask.Width || bitmapHeight > handlerHeader.Mask.Height)
                {
                    // For such case we can resize mask to image size.
                    maskPixels = ResolveSolution(maskPixels, handlerHeader.Mask.Width, handlerHeader.Mask.Height, bitmapWidth, bitmapHeight);
                }
                else if (bitmapWidth == 1 && bitmapHeight == 1)
                {
                    // The single 4-byte pixel is copied into every position of a mask-sized
                    // buffer, so a uniform color takes on the mask's shape.
                    int c = (handlerHeader.Mask.Width*handlerHeader.Mask.Height);

                    byte[] pbgra = new byte[c*4];

                    for (int i = 0; i < pbgra.Length; i += 4)
                    {
                        Buffer.BlockCopy(pixels, 0, pbgra, i, 4);
                    }

                    pixels = pbgra;
                    imageStream.Strips[0] = pixels;

                    handlerHeader.Width = handlerHeader.Mask.Width;
                    handlerHeader.Height = handlerHeader.Mask.Height;

                    bitmapHeight = handlerHeader.Height;
                    bitmapWidth = handlerHeader.Width;
                }
                else if (bitmapWidth < handlerHeader.Mask.Width || bitmapHeight < handlerHeader.Mask.Height)
                {
                    if (bitmapWidth < 16 || bitmapHeight < 16)
                    {
                        pixels = ReduceDisk(pixels, bitmapWidth, bitmapHeight, handlerHeader.Mask.Width, handlerHeader.Mask.Height);

                        imageStream.Strips[0] = pixels;

                        handlerHeader.Width = handlerHeader.Mask.Width;
                        handlerHeader.Height = handlerHeader.Mask.Height;

                        bitmapHeight = handlerHeader.Height;
                        bitmapWidth = handlerHeader.Width;
                    }
                    else
                    {
                        maskPixels = ResolveSolution(maskPixels, handlerHeader.Mask.Width, handlerHeader.Mask.Height, bitmapWidth, bitmapHeight);
                    }
                }
                else
                {
                    // Combined case.
                    maskPixels = ResolveSolution(maskPixels, handlerHeader.Mask.Width, handlerHeader.Mask.Height, bitmapWidth, bitmapHeight);
                }
            }

            // Each mask byte becomes the alpha of the matching pixel; both arrays use unpadded
            // rows of bitmapWidth.
            for (int j = 0; j < bitmapHeight; j++)
            {
                int pr = j*bitmapWidth;

                for (int i = 0; i < bitmapWidth; i++)
                {
                    pixels[4*(pr + i) + 3] = maskPixels[pr + i];
                }
            }

            handlerHeader.Mask = null;

            return handlerHeader;
        }

        /// <summary>
        /// Turns a 16-bit mask into 8 bits by keeping the first byte of each pair, e.g. 0x12, 0x34
        /// gives 0x12. It replaces the mask's strip and then merges it like an 8-bit mask.
        /// </summary>
        private static PdfVisualImage ChangeEditor(PdfVisualImage handlerHeader)
        {
            PdfImageStream stream = handlerHeader.Mask.ImageStream as PdfImageStream;
            byte[] pixels = stream.Strips[0];
            byte[] pixels1 = new byte[handlerHeader.Mask.Width*handlerHeader.Mask.Height];

            for (int i = 0; i < pixels.Length/2; i++)
            {
                pixels1[i] = pixels[2*i];
            }

            stream.Strips[0] = pixels1;

            return BatchBuildXmlFile(handlerHeader);
        }

        /// <summary>
        /// Nearest-neighbour resampling of 4-byte pixels from timerID by uriMap to reasonHeader by
        /// messageToken. The source index is the destination index divided by the scale and
        /// truncated; for example, going from 20 to 40 wide, destination x 5 reads source x 2.
        /// Bytes 0 to 2 are copied and alpha is set to 255.
        /// </summary>
        private static byte[] ToggleSelection(byte[] handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
        {
            byte[] pixels = new byte[reasonHeader*messageToken*4];

            double cw = (double) reasonHeader/timerID;
            double ch = (double) messageToken/uriMap;

            for (int j = 0; j < messageToken; j++)
            {
                for (int i = 0; i < reasonHeader; i++)
                {
                    int xp = (int) (i/cw);
                    int yp = (int) (j/ch);

                    pixels[4*(j*reasonHeader + i)] = handlerHeader[4*(yp*timerID + xp)];
                    pixels[4*(j*reasonHeader + i) + 1] = handlerHeader[4*(yp*timerID + xp) + 1];
                    pixels[4*(j*reasonHeader + i) + 2] = handlerHeader[4*(yp*timerID + xp) + 2];
                    pixels[4*(j*reasonHeader + i) + 3] = 255;
                }
            }

            return pixels;
        }

        /// <summary>
        /// Bilinear resampling of 4-byte pixels between the same sizes, with alpha 255. On the last
        /// source column or row, the far neighbour is clamped to the near one.
        /// </summary>
        private static byte[] ReduceDisk(byte[] handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
        {
            byte[] pixels = new byte[reasonHeader*messageToken*4];

            double cw = (double) reasonHeader/timerID;
            double ch = (double) messageToken/uriMap;

            for (int j = 0; j < messageToken; j++)
            {
                for (int i = 0; i < reasonHeader; i++)
                {
                    double xpd = i/cw;
                    double ypd = j/ch;

                    int xpfloor = (int) Math.Floor(i/cw);
                    int ypfloor = (int) Math.Floor(j/ch);
                    int xpceil = xpfloor >= timerID - 1 ? xpfloor : xpfloor + 1;
                    int ypceil = ypfloor < uriMap - 1 ? ypfloor + 1 : ypfloor;

                    // sx and sy are the fractional offsets used as weights. For example, doubling
                    // width 2 to 4 gives x 1 mapped to 0.5, so bytes 100 and 200 blend to 150.
                    double sx = xpd - xpfloor;
                    double sy = ypd - ypfloor;

                    byte offsetB1 = handlerHeader[4*(ypfloor*timerID + xpfloor)];
                    byte offsetB2 = handlerHeader[4*(ypfloor*timerID + xpceil)];
                    byte offsetB3 = handlerHeader[4*(ypceil*timerID + xpceil)];
                    byte offsetB4 = handlerHeader[4*(ypceil*timerID + xpfloor)];

                    byte b = (byte) Math.Round(offsetB1*(1 - sx)*(1 - sy) + offsetB2*sx*(1 - sy) + offsetB4*(1 - sx)*sy + offsetB3*sx*sy);

                    byte offsetG1 = handlerHeader[4*(ypfloor*timerID + xpfloor) + 1];
                    byte offsetG2 = handlerHeader[4*(ypfloor*timerID + xpceil) + 1];
                    byte offsetG3 = handlerHeader[4*(ypceil*timerID + xpceil) + 1];
                    byte offsetG4 = handlerHeader[4*(ypceil*timerID + xpfloor) + 1];

                    byte g = (byte) Math.Round(offsetG1*(1 - sx)*(1 - sy) + offsetG2*sx*(1 - sy) + offsetG4*(1 - sx)*sy + offsetG3*sx*sy);

                    byte offsetR1 = handlerHeader[4*(ypfloor*timerID + xpfloor) + 2];
                    byte offsetR2 = handlerHeader[4*(ypfloor*timerID + xpceil) + 2];
                    byte offsetR3 = handlerHeader[4*(ypceil*timerID + xpceil) + 2];
                    byte offsetR4 = handlerHeader[4*(ypceil*timerID + xpfloor) + 2];

                    byte r = (byte) Math.Round(offsetR1*(1 - sx)*(1 - sy) + offsetR2*sx*(1 - sy) + offsetR4*(1 - sx)*sy + offsetR3*sx*sy);

                    pixels[4*(j*reasonHeader + i)] = b;
                    pixels[4*(j*reasonHeader + i) + 1] = g;
                    pixels[4*(j*reasonHeader + i) + 2] = r;
                    pixels[4*(j*reasonHeader + i) + 3] = 255;
                }
            }

            return pixels;
        }

        /// <summary>
        /// Bilinear resampling of a one-byte-per-pixel mask, with the same scale factors and edge
        /// clamping as ReduceDisk.
        /// </summary>
        private static byte[] ResolveSolution(byte[] handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
        {
            byte[] pixels = new byte[reasonHeader*messageToken];

            double cw = (double) reasonHeader/timerID;
            double ch = (double) messageToken/uriMap;

            for (int j = 0; j < messageToken; j++)
            {
                for (int i = 0; i < reasonHeader; i++)
                {
                    double xpd = i/cw;
                    double ypd = j/ch;

                    int xpfloor = (int) Math.Floor(i/cw);
                    int ypfloor = (int) Math.Floor(j/ch);
                    int xpceil = xpfloor >= timerID - 1 ? xpfloor : xpfloor + 1;
                    int ypceil = ypfloor < uriMap - 1 ? ypfloor + 1 : ypfloor;

                    double sx = xpd - xpfloor;
                    double sy = ypd - ypfloor;

                    byte offsetA1 = handlerHeader[ypfloor*timerID + xpfloor];
                    byte offsetA2 = handlerHeader[ypfloor*timerID + xpceil];
                    byte offsetA3 = handlerHeader[ypceil*timerID + xpceil];
                    byte offsetA4 = handlerHeader[ypceil*timerID + xpfloor];

                    byte a = (byte) Math.Round(offsetA1*(1 - sx)*(1 - sy) + offsetA2*sx*(1 - sy) + offsetA4*(1 - sx)*sy + offsetA3*sx*sy);

                    pixels[j*reasonHeader + i] = a;
                }
            }

            return pixels;
        }

        /// <summary>
        /// Resamples a packed 1-bit mask into an 8-bit one. Source rows hold (timerID + 7) / 8
        /// bytes, and each of the four neighbouring bits becomes 0 or 255 before blending. For
        /// example, bits 1 and 0 at the midpoint give Math.Round(127.5) = 128.
        /// </summary>
        private static byte[] UnregisterTreeNode(byte[] handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
        {
            byte[] pixels = new byte[reasonHeader*messageToken];

            double cw = (double) reasonHeader/timerID;
            double ch = (double) messageToken/uriMap;

            int popcount = (timerID + 7)/8;

            for (int j = 0; j < messageToken; j++)
            {
                for (int i = 0; i < reasonHeader; i++)
                {
                    double xpd = i/cw;
                    double ypd = j/ch;

                    int xpfloor = (int) Math.Floor(i/cw);
                    int ypfloor = (int) Math.Floor(j/ch);
                    int xpceil = xpfloor < timerID - 1 ? xpfloor + 1 : xpfloor;
                    int ypceil = ypfloor >= uriMap - 1 ? ypfloor : ypfloor + 1;

                    double sx = xpd - xpfloor;
                    double sy = ypd - ypfloor;

                    byte offsetA1 = handlerHeader[ypfloor*popcount + xpfloor/8];
                    byte bit1 = (byte) (255*((offsetA1 >> (7 - xpfloor%8)) & 1));

                    offsetA1 = handlerHeader[ypfloor*popcount + xpceil/8];
                    byte bit2 = (byte) (255*((offsetA1 >> (7 - xpceil%8)) & 1));

                    offsetA1 = handlerHeader[ypceil*popcount + xpceil/8];
                    byte bit3 = (byte) (255*((offsetA1 >> (7 - xpceil%8)) & 1));

                    offsetA1 = handlerHeader[ypceil*popcount + xpfloor/8];
                    byte bit4 = (byte) (255*((offsetA1 >> (7 - xpfloor%8)) & 1));

                    byte a = (byte) Math.Round(bit1*(1 - sx)*(1 - sy) + bit2*sx*(1 - sy) + bit4*(1 - sx)*sy + bit3*sx*sy);

                    pixels[j*reasonHeader + i] = a;
                }
            }

            return pixels;
        }
    }
}
