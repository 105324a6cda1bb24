/*
 * Converts a rendering surface row by row into a new surface in another colour space, reading each
 * row with GetSpan into a byte buffer and writing it with SetSpan. Gray spans use two bytes per
 * pixel (value, alpha), RGB spans use four (red, green, blue, alpha) and CMYK spans use five
 * (cyan, magenta, yellow, black, alpha). Alpha is copied through unchanged in every path. Convert
 * picks a direct routine for the six pairs among DeviceGray, DeviceRGB and DeviceCMYK and sends
 * every other pair through RGB first. ConvertColor and ConvertRgbToGray also handle single
 * colours.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Gdi
{
    class ColorSpaceConverter
    {
        /// <summary>
        /// Only width and height decide how many rows and pixels are read. Same-space pairs, such
        /// as RGB to RGB, and any other source space fall through to ConvertAnyToDeviceRGB.
        /// </summary>
        public static PdfRenderingSurface Convert(PdfRenderingSurface surface,
                                           int width,
                                           int height,
                                           PdfColorSpace dstColorSpace)
        {
            PdfRenderingSurface outputSurface = null;

            if (surface.ColorSpace.Type == PdfColorSpaceType.DeviceGray && dstColorSpace.Type == PdfColorSpaceType.DeviceRGB)
            {
                outputSurface = ConvertGrayscaleToDeviceRGB(surface, width, height);
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.DeviceGray && dstColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
            {
                outputSurface = ConvertGrayscaleToDeviceN(surface, width, height);
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.DeviceRGB && dstColorSpace.Type == PdfColorSpaceType.DeviceGray)
            {
                outputSurface = ConvertDeviceRGBToGray(surface, width, height);
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.DeviceRGB && dstColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
            {
                outputSurface = ConvertDeviceRGBToDeviceCmyk(surface, width, height);
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.DeviceCMYK && dstColorSpace.Type == PdfColorSpaceType.DeviceRGB)
            {
                outputSurface = ConvertDeviceCMYKToDeviceRGB(surface, width, height);
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.DeviceCMYK && dstColorSpace.Type == PdfColorSpaceType.DeviceGray)
            {
                outputSurface = ConvertDeviceCmykToGray(surface, width, height);
            }
            else
            {
                outputSurface = ConvertAnyToDeviceRGB(surface, width, height, dstColorSpace);
            }

            return outputSurface;
        }

        /// <summary>
        /// Turns each source pixel into doubles, lets the colour space produce RGB bytes and keeps
        /// the trailing alpha byte. The RGB result is converted again when the target is gray or
        /// CMYK, and is returned as it is for any other target.
        /// </summary>
        static PdfRenderingSurface ConvertAnyToDeviceRGB(PdfRenderingSurface surface,
                                                         int width,
                                                         int height,
                                                         PdfColorSpace dstColorSpace)
        {
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);
            PdfRenderingSurface outputSurface = result;

            byte[] dst = new byte[width * 4];
            double[] colors = new double[surface.ColorSpace.ColorComponentCount];
            // Source spans carry the colour components followed by one alpha byte, so a
            // three-component space has a stride of 4 with alpha at offset 3.
            int srcStride = surface.ColorSpace.ColorComponentCount + 1;
            byte[] src = new byte[width * surface.ColorSpace.ColorComponentCount + width];

            // Init runs once before the per-pixel ConvertToRgb calls on the same colour space.
            surface.ColorSpace.Init();

            for (int row = 0; row < height; ++row)
            {
                surface.GetSpan(0, row, width, src, 0);

                for (int i = 0; i < width; ++i)
                {
                    ConvertToRgb(surface.ColorSpace, src, srcStride * i, surface.ColorSpace.ColorComponentCount, colors, 0);

                    surface.ColorSpace.ConvertToRgb(colors, 0, dst, 4 * i);
                    // Alpha comes from the last byte of the pixel's source stride and is written
                    // after the three RGB bytes.
                    dst[4 * i + 3] = src[srcStride * i + srcStride - 1];
                }

                result.SetSpan(0, row, width, dst, 0);
            }

            if (dstColorSpace.Type == PdfColorSpaceType.DeviceGray)
            {
                outputSurface = ConvertDeviceRGBToGray(result, width, height);
            }
            else if (dstColorSpace.Type == PdfColorSpaceType.DeviceCMYK)
            {
                outputSurface = ConvertDeviceRGBToDeviceCmyk(result, width, height);
            }

            return outputSurface;
        }

        /// <summary>
        /// Prepares one pixel's bytes for ConvertToRgb. Indexed values are copied raw because they
        /// are palette indices, other spaces are scaled from 0..255 to 0..1, and Lab throws
        /// NotSupportedException, which aborts the whole surface conversion.
        /// </summary>
        static void ConvertToRgb(PdfColorSpace cs, byte[] src, int srcIndex, int srcLength, double[] dst, int dstOffset)
        {
            if (cs.Type == PdfColorSpaceType.Lab)
            {
                throw new NotSupportedException();
            }
            else if (cs.Type == PdfColorSpaceType.Indexed)
            {
                for (int i = 0; i < srcLength; ++i)
                {
                    dst[dstOffset + i] = src[srcIndex + i];
                }
            }
            else
            {
                for (int i = 0; i < srcLength; ++i)
                {
                    dst[dstOffset + i] = src[srcIndex + i] / 255.0;
                }
            }

        }

        /// <summary>
        /// Copies the gray value into all three colour bytes, so gray 128 becomes (128,128,128).
        /// </summary>
        internal static PdfRenderingSurface ConvertGrayscaleToDeviceRGB(PdfRenderingSurface surface,
                                                                int width,
                                                                int height)
        {
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);

            byte[] src = new byte[width * 2];
            byte[] dst = new byte[width * 4];

            for (int row = 0; row < height; ++row)
            {
                surface.GetSpan(0, row, width, src, 0);

                for (int i = 0; i < width; ++i)
                {
                    dst[4 * i] = dst[4 * i + 1] = dst[4 * i + 2] = src[2 * i];
                    dst[4 * i + 3] = src[2 * i + 1];
                }

                result.SetSpan(0, row, width, dst, 0);
            }

            return result;
        }

        /// <summary>
        /// Leaves cyan, magenta and yellow at zero so that only black carries the gray; gray 200
        /// gives K = 55.
        /// </summary>
        internal static PdfRenderingSurface ConvertGrayscaleToDeviceN(PdfRenderingSurface surface,
                                                          int width,
                                                          int height)
        {
            NChannelRenderingSurface result = new NChannelRenderingSurface(width, height, 5);

            byte[] src = new byte[width * 2];
            byte[] dst = new byte[width * 5];

            for (int row = 0; row < height; ++row)
            {
                surface.GetSpan(0, row, width, src, 0);

                for (int i = 0; i < width; ++i)
                {
                    dst[5 * i] = 0;
                    dst[5 * i + 1] = 0;
                    dst[5 * i + 2] = 0;
                    // Inverted, so white gray gives no ink and black gray gives full K.
                    dst[5 * i + 3] = (byte)(255 - src[2 * i]);
                    dst[5 * i + 4] = src[2 * i + 1];
                }

                result.SetSpan(0, row, width, dst, 0);
            }

            return result;
        }

        /// <summary>
        /// The methods convert color space
        /// </summary>
        internal static PdfRenderingSurface ConvertDeviceRGBToGray(PdfRenderingSurface surface, int width, int height)
        {
            PdfGrayscaleByteRenderingSurface result = new PdfGrayscaleByteRenderingSurface(width, height);

            byte[] src = new byte[width * 4];
            byte[] dst = new byte[width * 2];

            for (int row = 0; row < height; ++row)
            {
                surface.GetSpan(0, row, width, src, 0);
                for (int i = 0; i < width; ++i)
                {
                    // Grays each pixel with ConvertRgbToGray at the pixel's offset and keeps alpha
                    // from offset 3.
                    dst[2 * i] = ConvertRgbToGray(src, 4 * i);
                    dst[2 * i + 1] = src[4 * i + 3];
                }

                result.SetSpan(0, row, width, dst, 0);
            }

            return result;
        }

        /// <summary>
        /// Generates black in full: K is the smallest of the inverted channels and is removed from
        /// each. So (100,100,100) gives (0,0,0,155), and (255,128,0) gives (0,127,255,0).
        /// </summary>
        internal static PdfRenderingSurface ConvertDeviceRGBToDeviceCmyk(PdfRenderingSurface surface,
                                                           int width,
                                                           int height)
        {
            NChannelRenderingSurface result = new NChannelRenderingSurface(width, height, 5);

            byte[] src = new byte[width * 4];
            byte[] dst = new byte[width * 5];
            {
                int c;
                int m;
                int y;
                int k;

                for (int row = 0; row < height; ++row)
                {
                    surface.GetSpan(0, row, width, src, 0);
                    for (int i = 0; i < width; ++i)
                    {
                        c = 255 - src[4 * i];
                        m = 255 - src[4 * i + 1];
                        y = 255 - src[4 * i + 2];

                        k = Math.Min(c, Math.Min(m, y));
                        dst[5 * i] = (byte)(c - k);
                        dst[5 * i + 1] = (byte)(m - k);
                        dst[5 * i + 2] = (byte)(y - k);
                        dst[5 * i + 3] = (byte)k;
                        dst[5 * i + 4] = src[4 * i + 3];
                    }

                    result.SetSpan(0, row, width, dst, 0);
                }
            }

            return result;
        }

        internal static PdfRenderingSurface ConvertDeviceCmykToGray(PdfRenderingSurface surface,
                                                          int width,
                                                          int height)
        {

            PdfGrayscaleByteRenderingSurface result = new PdfGrayscaleByteRenderingSurface(width, height);

            byte[] src = new byte[width * 5];
            byte[] dst = new byte[width * 2];

            for (int row = 0; row < height; ++row)
            {
                surface.GetSpan(0, row, width, src, 0);
                for (int i = 0; i < width; ++i)
                {
                    // Weights cyan, magenta and yellow by 77, 150 and 28 over 255, adds black,
                    // then inverts with a clamp at 255 so heavy ink gives 0; pure cyan gives 255 -
                    // 77 = 178.
                    int s1 = BlendMath.Multiply(src[5 * i], 77);
                    int s2 = BlendMath.Multiply(src[5 * i + 1], 150);
                    int s3 = BlendMath.Multiply(src[5 * i + 2], 28);
                    dst[2 * i] = (byte)(255 - Math.Min(s1 + s2 + s3 + src[5 * i + 3], 255));
                    dst[2 * i + 1] = src[5 * i + 4];
                }

                result.SetSpan(0, row, width, dst, 0);
            }

            return result;
        }

        internal static PdfRenderingSurface ConvertDeviceCMYKToDeviceRGB(PdfRenderingSurface surface,
                                                                         int width,
                                                                         int height)
        {
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(width, height);

            byte[] src = new byte[width * 5];
            // The whole span, alpha bytes included, is normalised to 0..1, and
            // PdfColorUtility.ConvertCmykToRgb is given each pixel's offset 5*i.
            double[] srcN = new double[width * 5];
            byte[] dst = new byte[width * 4];

            // r, g and b are ref outputs reused for every pixel; each result is rounded to a byte
            // by adding 0.5 before truncation.
            double r = 0;
            double g = 0;
            double b = 0;

            for (int row = 0; row < height; ++row)
            {
                surface.GetSpan(0, row, width, src, 0);
                for (int i = 0; i < srcN.Length; ++i)
                {
                    srcN[i] = src[i] / 255.0;
                }

                for (int i = 0; i < width; ++i)
                {
                    PdfColorUtility.ConvertCmykToRgb(srcN, 5 * i, ref r, ref g, ref b);
                    dst[4 * i] = (byte)(r * 255 + 0.5);
                    dst[4 * i + 1] = (byte)(g * 255 + 0.5);
                    dst[4 * i + 2] = (byte)(b * 255 + 0.5);
                    dst[4 * i + 3] = src[5 * i + 4];
                }

                result.SetSpan(0, row, width, dst, 0);
            }

            return result;
        }

        /// <summary>
        /// Converts one colour of doubles. For an RGB target it copies three values when the source
        /// is already RGB, and otherwise takes the source space's RGB bytes and scales them back to
        /// 0..1. For a gray target it goes through that RGB and ConvertRgbToGray. Any other
        /// destination throws NotSupportedException.
        /// </summary>
        internal static void ConvertColor(PdfColorSpace srcColorSpace, double[] srcArr, int srcOffset, PdfColorSpace dstColorSpace, double[] dstArr, int dstOffset)
        {
            if (dstColorSpace.Type == PdfColorSpaceType.DeviceRGB)
            {
                if (srcColorSpace.Type == PdfColorSpaceType.DeviceRGB)
                {
                    Array.Copy(srcArr, srcOffset, dstArr, dstOffset, 3);
                    return;
                }

                byte[] bytes = new byte[3];
                srcColorSpace.ConvertToRgb(srcArr, srcOffset, bytes, 0);

                dstArr[dstOffset] = bytes[0] / 255.0;
                dstArr[dstOffset + 1] = bytes[1] / 255.0;
                dstArr[dstOffset + 2] = bytes[2] / 255.0;
                return;
            }

            if (dstColorSpace.Type == PdfColorSpaceType.DeviceGray)
            {
                byte[] rgb = new byte[3];
                srcColorSpace.ConvertToRgb(srcArr, srcOffset, rgb, 0);

                byte gray = ConvertRgbToGray(rgb, 0);
                dstArr[dstOffset] = gray / 255.0;
                return;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// The weights 77, 150 and 28 sum to 255, and adding 1 to each channel makes the extremes
        /// exact: white gives 256*255 &gt;&gt; 8 = 255 and black gives 255 &gt;&gt; 8 = 0.
        /// </summary>
        internal static byte ConvertRgbToGray(byte[] bytes, int index)
        {
            return (byte)((((bytes[index + 0] + 1) * 77) +
                        ((bytes[index + 1] + 1) * 150) +
                        ((bytes[index + 2] + 1) * 28)) >> 8);
        }
    }
}
