#if NET || UWP || MARUI

using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Device;
using MivaFen.Rendering.RenderingSurfaces;
#if SKIA
using SkiaSharp;
#endif
#if NET || UWP
using Windows.UI;
using Windows.UI.Xaml.Media;
#endif
#if MARUI
using Mivoza.Drawing.Maui;
using Mivoza.Graphics;
#endif

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class TemplateToken
    {
        internal static SKPath DeleteLine(GraphicPath path)
        {
            // MoveTo OperatorCode: 0   - 2 operands
            // LineTo            1   - 2 operands
            // CurveTo           2   - 6 operands
            // CurveTo2          3   - 4 operands
            // CurveTo3          4   - 4 operands
            // ClosePath         5   - 0 operands

            SKPath currentResult = new SKPath();

            double currentX = 0, currentY = 0;

            int pointIndex = path.PointsStart;

            for (int i = path.OperatorsStart, k = path.OperatorsStart + path.OperatorsCount; i < k; i++)
            {
                byte currentOperatorCode = path.Operators[i];
                switch (currentOperatorCode)
                {
                    case 0: // MoveTo
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];

                        currentResult.MoveTo((float)currentX, (float)currentY);
                        break;
                    case 1: // LineTo
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];

                        currentResult.LineTo((float)currentX, (float)currentY);
                        break;
                    case 2: // CurveTo
                        float x1 = (float)path.Points[pointIndex++];
                        float y1 = (float)path.Points[pointIndex++];
                        float x2 = (float)path.Points[pointIndex++];
                        float y2 = (float)path.Points[pointIndex++];
                        float x3 = (float)path.Points[pointIndex++];
                        float y3 = (float)path.Points[pointIndex++];

                        currentResult.CubicTo(x1, y1, x2, y2, x3, y3);

                        currentX = x3;
                        currentY = y3;

                        break;
                    case 3: // CurveTo
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];

                        currentResult.CubicTo((float)currentX, (float)currentY, x2, y2, x3, y3);

                        currentX = x3;
                        currentY = y3;

                        break;
                    case 4: // CurveTo
                             x1 = (float)path.Points[pointIndex++];
                             y1 = (float)path.Points[pointIndex++];
                             x3 = (float)path.Points[pointIndex++];
                             y3 = (float)path.Points[pointIndex++];

                        currentResult.CubicTo(x1, y1, x3, y3, x3, y3);

                        currentX = x3;
                        currentY = y3;

                        break;
                    case 5: // ClosePath
                        currentResult.Close();
                        break;
                }

            }
            return currentResult;
        }

        internal static SKMatrix CloneCondition(PdfMatrix matrix)
        {
            return new SKMatrix()
            {
                Persp2 = 1,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }
        internal static float[] UnregisterView(double[] values)
        {
            float[] vertices = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                vertices[i] = (float)values[i];
            }
            return vertices;
        }
        internal static PdfArgbRenderingSurface<int> ExitDeployment(GraphicImage graphicImage, byte[] color)
        {
            ImageRenderingSurface imageLoader = graphicImage.Image as ImageRenderingSurface;

            var maskThumbnail = imageLoader.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imageLoader.Width;
            int height = imageLoader.Height;

            var mask = maskThumbnail.Strips[0];
            var bytesPerLine = (width + 7) / 8;

            var imageResult = new PdfArgbRenderingSurface<int>(width, height);

            var pixels = imageResult.Bitmap;
            
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j += 8)
                {
                    var maskIndex = i * bytesPerLine + j / 8;
                    var num8 = Math.Min(width - j, 8);
                    for (int k = 0; k < num8; k++)
                    {
                        int num9 = (mask[maskIndex] >> (7 - k)) & 1;
                        pixels[i * width + j + k] = ((int)(color[3] * num9) << 24) + ((int)color[0] << 16) + ((int)color[1] << 8) + (int)color[2];
                    }
                }
            }

            return imageResult;
        }

        internal static PdfArgbIntRenderingSurface ExitBitmap(GraphicImage graphicImage)
        {
            ImageRenderingSurface imageLoader = graphicImage.Image as ImageRenderingSurface;

            var imageThumbnail = imageLoader.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

            int width = imageLoader.Width;
            int height = imageLoader.Height;

            var palette = imageLoader.VisualImage.Palette;

            var imageResult = new PdfArgbIntRenderingSurface(width, height);

            var pixels = imageResult.Bitmap;


            var image = imageThumbnail.Strips[0];
            byte index = 0;
            int i, j;
            switch (imageLoader.VisualImage.BitsPerComponent)
            {
                case 8:
                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j++)
                        {
                            index = image[i * width + j];
                            pixels[i * width + j] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                        }
                    }
                    break;
                case 4:
                    int bytesPerLine = (width + 1) / 2;

                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j += 2)
                        {
                            var index0 = i * bytesPerLine + j / 2;
                            var num8 = Math.Min(width - j, 2);
                            for (int k = 0; k < num8; k++)
                            {
                                index = (byte)((image[index0] >> ((1 - k) * 4)) & 0xf);
                                pixels[i * width + j + k] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                            }
                        }
                    }
                    break;
                case 2:
                    bytesPerLine = (width + 3) / 4;

                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j += 4)
                        {
                            var index0 = i * bytesPerLine + j / 4;
                            var num8 = Math.Min(width - j, 4);
                            for (int k = 0; k < num8; k++)
                            {
                                index = (byte)((image[index0] >> ((3 - k) * 2)) & 3);
                                pixels[i * width + j + k] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                            }
                        }
                    }
                    break;
                case 1:
                    bytesPerLine = (width + 7) / 8;
                    var num33 = 8;
                    int num36;

                    for (i = 0; i < height; i++)
                    {
                        for (j = 0; j < width; j += 8)
                        {
                            var index0 = i * bytesPerLine + j / 8;
                            num33 = Math.Min(width - j, 8);
                            for (int k = 0; k < num33; k++)
                            {
                                num36 = (image[index0] >> (7 - k)) & 1;
                                pixels[i * width + j + k] = (palette[4 * num36 + 3] << 24) + (palette[4 * num36] << 16) + (palette[4 * num36 + 1] << 8) + (palette[4 * num36 + 2]);
                            }
                        }
                    }
                    break;
            }

            return imageResult;
        }
    }
}

#endif
