/*
 * Converts whole rendering surfaces between gray, RGB and CMYK pixel layouts, and converts single
 * colours into RGB or gray. ConvertSurface picks a direct row-by-row converter for each pair of
 * different device spaces. Every other pair goes through ConvertToArgb, including same-space pairs
 * and non-device sources; it expands pixels through the source colour space and may then chain
 * into ArgbToGray or ArgbToCmyk. Each surface converter reads one row with GetSpan into a reused
 * byte buffer, rewrites every pixel and writes the row back with SetSpan. In spans a gray pixel
 * takes two bytes (gray, alpha), an ARGB pixel four bytes and a CMYK pixel five bytes, with alpha
 * last in both.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System;
    using Tokens = MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Graphics;
    using MivaFen;

    internal class ConditionInfo
    {


        /// <summary>
        /// The result is always a new surface, even when source and target match. For example, a
        /// gray source with a gray target is expanded to ARGB in ConvertToArgb and then reduced
        /// again by ArgbToGray.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ConvertSurface(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height, MivaFen.Graphics.PdfColorSpace targetColorSpace)
        {
            Tokens.PdfRenderingSurface surface = null;

            if (source.ColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceGray)
            {
                if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceRGB)
                    surface = GrayToArgb(source, width, height);
                else if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceCMYK)
                    surface = GrayToCmyk(source, width, height);
                else
                // Grayscale to ARGB
                    surface = ConvertToArgb(source, width, height, targetColorSpace);

            }

            else if (source.ColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceRGB)
            {
                if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceGray)
                    surface = ArgbToGray(source, width, height);
                else if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceCMYK)
                    surface = ArgbToCmyk(source, width, height);
                else
                // transform to ARGB
                    surface = ConvertToArgb(source, width, height, targetColorSpace);

            }

            else if (source.ColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceCMYK)
            {
                if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceGray)
                    surface = CmykToGray(source, width, height);
                else if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceRGB)
                    surface = CmykToArgb(source, width, height);
                else
                // CMYK to ARGB
                    surface = ConvertToArgb(source, width, height, targetColorSpace);

            }

            else
            // transform generic to ARGB
                surface = ConvertToArgb(source, width, height, targetColorSpace);

            return surface;
        }

        /// <summary>
        /// Decodes each pixel through the source colour space. ReadComponents turns the pixel's
        /// component bytes into doubles, ConvertToRgb writes the colour bytes at 4 * j of the ARGB
        /// span, and the pixel's trailing source byte is then copied into the fourth slot as alpha.
        /// For gray or CMYK targets the finished ARGB surface is converted a second time, so those
        /// paths make two full passes.
        /// </summary>
        private static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ConvertToArgb(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height, MivaFen.Graphics.PdfColorSpace targetColorSpace)
        {
            Tokens.PdfArgbIntRenderingSurface argbSurface = new PdfArgbIntRenderingSurface(width, height);

            Tokens.PdfRenderingSurface surface = argbSurface;

            byte[] spanBuffer = new byte[width * 4]; //ARGB
            double[] colorBuffer = new double[source.ColorSpace.ColorComponentCount];

            // The last component is the alpha
            const int alphaWeight = 1;
            // The source span carries one byte per colour component plus a trailing alpha byte. A
            // three-component space therefore uses four bytes per pixel: pixel j starts at 4 * j
            // and its alpha sits at 4 * j + 3.
            int componentCount = source.ColorSpace.ColorComponentCount + alphaWeight;
            byte[] readSpanBuffer = new byte[componentCount * width];

            // Init is called once, before the row loop and ahead of any ConvertToRgb call on this
            // colour space.
            source.ColorSpace.Init();
            for (int i = 0; i < height; i++)
            {
                source.GetSpan(0, i, width, readSpanBuffer, 0);
                for (int j = 0; j < width; j++)
                {
                    ReadComponents(source.ColorSpace, readSpanBuffer, componentCount * j, source.ColorSpace.ColorComponentCount, colorBuffer, 0);
                    source.ColorSpace.ConvertToRgb(colorBuffer, 0, spanBuffer, 4 * j);
                    spanBuffer[4 * j + 3] = readSpanBuffer[componentCount * j + componentCount - 1]; //alpha
                }

                argbSurface.SetSpan(0, i, width, spanBuffer, 0);
            }


            // Any other target type keeps the ARGB surface as the result.
            if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceGray)
            {
                surface = ArgbToGray(argbSurface, width, height);
            }
            else if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceCMYK)
            {
                surface = ArgbToCmyk(argbSurface, width, height);
            }
            return surface;
        }

        /// <summary>
        /// Lab sources throw NotSupportedException. Indexed sources pass each byte through
        /// unchanged as a raw index value. All other spaces scale each byte into 0..1, so byte 255
        /// becomes 1.0 and byte 51 becomes 0.2.
        /// </summary>
        private static void ReadComponents(MivaFen.Graphics.PdfColorSpace colorSpace, byte[] buffer, int offset, int count, double[] components, int componentOffset)
        {
            if (colorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Lab)
            {
                throw new NotSupportedException();
            }
            else if (colorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Indexed)
            {
                for (int i = 0; i < count; i++)
                {
                    components[componentOffset + i] = buffer[offset + i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    components[componentOffset + i] = buffer[offset + i] / 255.0;
                }
            }
        }

        /// <summary>
        /// Copies each gray byte into all three colour bytes and keeps the alpha byte, so gray 200
        /// with alpha 255 becomes 200, 200, 200, 255.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface GrayToArgb(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height)
        {
            Tokens.PdfArgbIntRenderingSurface argbSurface = new PdfArgbIntRenderingSurface(width, height);

            byte[] readBuffer = new byte[width * 2];
            byte[] spanBuffer = new byte[width * 4];

            for (int i = 0; i < height; i++)
            {
                source.GetSpan(0, i, width, readBuffer, 0);
                for (int j = 0; j < width; j++)
                {
                    spanBuffer[4 * j] = spanBuffer[4 * j + 1] = spanBuffer[4 * j + 2] = readBuffer[2 * j];
                    spanBuffer[4 * j + 3] = readBuffer[2 * j + 1]; // alpha

                }

                argbSurface.SetSpan(0, i, width, spanBuffer, 0);
            }

            return argbSurface;
        }

        /// <summary>
        /// Puts all darkness on the black channel: cyan, magenta and yellow stay 0 and black is 255
        /// minus gray. Gray 200 gives K 55, and white gives no ink. The fifth channel holds the
        /// copied alpha byte.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface GrayToCmyk(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height)
        {
            Tokens.NChannelRenderingSurface cmykSurface = new NChannelRenderingSurface(width, height, 5);

            byte[] readBuffer = new byte[width * 2]; //gray
            byte[] spanBuffer = new byte[width * 5]; //cmyk

            for (int i = 0; i < height; i++)
            {
                source.GetSpan(0, i, width, readBuffer, 0);
                for (int j = 0; j < width; j++)
                {
                    spanBuffer[5 * j] = 0;
                    spanBuffer[5 * j + 1] = 0;
                    spanBuffer[5 * j + 2] = 0;
                    spanBuffer[5 * j + 3] = (byte)(255 - readBuffer[2 * j]);
                    spanBuffer[5 * j + 4] = readBuffer[2 * j + 1]; // alpha

                }

                cmykSurface.SetSpan(0, i, width, spanBuffer, 0);
            }

            return cmykSurface;
        }

        /// <summary>
        /// Reduces each pixel to GetLuminosity of its three colour bytes and copies the alpha byte
        /// unchanged.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ArgbToGray(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height)
        {
            Tokens.PdfGrayscaleByteRenderingSurface graysurface = new PdfGrayscaleByteRenderingSurface(width, height);
            byte[] readBuffer = new byte[width * 4]; //ARGB
            byte[] spanBuffer = new byte[width * 2]; //gray

            for (int i = 0; i < height; i++)
            {
                source.GetSpan(0, i, width, readBuffer, 0);
                for (int j = 0; j < width; j++)
                {
                    spanBuffer[2 * j] = GetLuminosity(readBuffer, 4 * j); // Luminosity
                    spanBuffer[2 * j + 1] = readBuffer[4 * j + 3]; // alpha

                }

                graysurface.SetSpan(0, i, width, spanBuffer, 0);
            }

            return graysurface;
        }

        /// <summary>
        /// Inverts RGB into CMY, then moves the shared part into black: k is the smallest of the
        /// three and is subtracted from each. For example, RGB 255, 128, 0 gives C 0, M 127, Y 255,
        /// K 0, while gray RGB 100, 100, 100 gives C, M and Y of 0 and K 155.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface ArgbToCmyk(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height)
        {
            Tokens.NChannelRenderingSurface cmykSurface = new NChannelRenderingSurface(width, height, 5);
            byte[] readBuffer = new byte[width * 4]; //ARGB
            byte[] spanBuffer = new byte[width * 5]; //cmyk

            {
                for (int i = 0; i < height; i++)
                {
                    source.GetSpan(0, i, width, readBuffer, 0);
                    for (int j = 0; j < width; j++)
                    {
                        int c = 255 - readBuffer[4 * j];
                        int m = 255 - readBuffer[4 * j + 1];
                        int y = 255 - readBuffer[4 * j + 2];
                        int k = Math.Min(c, Math.Min(m, y));

                        spanBuffer[5 * j] = (byte)(c - k);
                        spanBuffer[5 * j + 1] = (byte)(m - k);
                        spanBuffer[5 * j + 2] = (byte)(y - k);
                        spanBuffer[5 * j + 3] = (byte)k;
                        spanBuffer[5 * j + 4] = readBuffer[4 * j + 3]; // alpha

                    }

                    cmykSurface.SetSpan(0, i, width, spanBuffer, 0);
                }
            }

            return cmykSurface;
        }

        /// <summary>
        /// Weights C, M and Y by 77, 150 and 28 out of 255 using Multiply, adds K, caps the sum at
        /// 255 and inverts it. Pure cyan (255, 0, 0, 0) gives Multiply(255, 77) = 77 and so gray
        /// 178; any K of 255 gives gray 0.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CmykToGray(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height)
        {
            Tokens.PdfGrayscaleByteRenderingSurface graysurface = new PdfGrayscaleByteRenderingSurface(width, height);
            byte[] readBuffer = new byte[width * 5]; //cmyk
            byte[] spanBuffer = new byte[width * 2]; //gray

            {
                for (int i = 0; i < height; i++)
                {
                    source.GetSpan(0, i, width, readBuffer, 0);
                    for (int j = 0; j < width; j++)
                    {
                        int c = ControlLayout.Multiply(readBuffer[5 * j], 77);
                        int m = ControlLayout.Multiply(readBuffer[5 * j + 1], 150);
                        int y = ControlLayout.Multiply(readBuffer[5 * j + 2], 28);

                        spanBuffer[2 * j] = (byte)(255 - Math.Min(c + m + y + readBuffer[5 * j + 3], 255)); // Gray
                        spanBuffer[2 * j + 1] = readBuffer[5 * j + 4]; // Alpha
                    }

                    graysurface.SetSpan(0, i, width, spanBuffer, 0);
                }
            }

            return graysurface;
        }

        /// <summary>
        /// Scales the whole row into 0..1 doubles once, alpha bytes included. It then hands each
        /// pixel's five-slot group, starting at 5 * j, to PdfColorUtility.ConvertCmykToRgb, whose
        /// r, g and b results come back through the ref arguments.
        /// </summary>
        internal static MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CmykToArgb(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int width, int height)
        {
            Tokens.PdfArgbIntRenderingSurface argbSurface = new PdfArgbIntRenderingSurface(width, height);
            byte[] readBuffer = new byte[width * 5]; //cmyk
            double[] cmyk = new double[width * 5]; //cmyk

            byte[] spanBuffer = new byte[width * 4]; //argb
            double r = 0, g = 0, b = 0;
            {
                for (int i = 0; i < height; i++)
                {
                    source.GetSpan(0, i, width, readBuffer, 0);
                    for (int k = 0; k < cmyk.Length; k++)
                    {
                        cmyk[k] = readBuffer[k] / 255.0;
                    }

                    for (int j = 0; j < width; j++)
                    {
                        PdfColorUtility.ConvertCmykToRgb(cmyk, 5 * j, ref r, ref g, ref b);

                        // Adding 0.5 before the byte cast rounds to nearest, so a channel of 0.5
                        // gives 127.5 + 0.5 and maps to 128.
                        spanBuffer[4 * j] = (byte)((r * 255) + 0.5);
                        spanBuffer[4 * j + 1] = (byte)((g * 255) + 0.5);
                        spanBuffer[4 * j + 2] = (byte)((b * 255) + 0.5);

                        spanBuffer[4 * j + 3] = readBuffer[5 * j + 4]; // alpha

                    }

                    argbSurface.SetSpan(0, i, width, spanBuffer, 0);
                }
            }

            return argbSurface;
        }


        /// <summary>
        /// Converts one colour held as doubles and writes three RGB values or one gray value in
        /// 0..1 at targetOffset; any other target throws NotSupportedException. RGB to RGB copies
        /// the three values unchanged. Every other path goes through the source space's
        /// ConvertToRgb into bytes, so the results fall on steps of 1/255.
        /// </summary>
        internal static void ConvertColor(MivaFen.Graphics.PdfColorSpace sourceColorSpace, double[] source, int sourceOffset, MivaFen.Graphics.PdfColorSpace targetColorSpace, double[] target, int targetOffset)
        {
            if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceRGB)
            {
                if (sourceColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceRGB)
                {
                    Array.Copy(source, sourceOffset, target, targetOffset, 3);
                }
                else
                {
                    byte[] rgb = new byte[3];
                    sourceColorSpace.ConvertToRgb(source, sourceOffset, rgb, 0);
                    target[targetOffset] = rgb[0] / 255.0;
                    target[targetOffset + 1] = rgb[1] / 255.0;
                    target[targetOffset + 2] = rgb[2] / 255.0;
                }

            }
            else if (targetColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.DeviceGray)
            {
                // Gray is the luminosity of the RGB bytes. Red 255, 0, 0 gives (256 * 77 + 150 +
                // 28) >> 8 = 77, which is stored as 77 / 255, about 0.302.
                byte[] rgb = new byte[3];
                sourceColorSpace.ConvertToRgb(source, sourceOffset, rgb, 0);
                byte gray = GetLuminosity(rgb, 0);
                target[targetOffset] = gray / 255.0;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The weights 77, 150 and 28 sum to 255, and each channel is raised by one before the
        /// shift by 8. This keeps both ends exact: black gives 255 &gt;&gt; 8 = 0 and white gives
        /// (256 * 255) &gt;&gt; 8 = 255.
        /// </summary>
        internal static byte GetLuminosity(byte[] rgb, int offset)
        {
            // This approximates (0.299f * color.R +  0.587f * color.G +  0.114f * color.B)
            return (byte)(((rgb[offset] + 1) * 77
                            + (rgb[offset + 1] + 1) * 150
                                + (rgb[offset + 2] + 1) * 28) >> 8);
        }
    }
}
