using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
#if XAMARIN_IOS || __TVOS__
using CoreGraphics;
using MivaFen.Rendering.RenderingSurfaces;
#elif MONOTOUCH_UNIFIED
using MonoTouch.CoreGraphics;
#endif

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class CgHelper
    {
        internal static CGPath ToCGPath(GraphicPath graphicPath)
        {
            CGPath path = new CGPath();

            float startX = 0;
            float startY = 0;

            int pi = graphicPath.PointsStart;
            int ci = graphicPath.OperatorsStart;
            int ce = ci + graphicPath.OperatorsCount;

            while (ci < ce)
            {
                switch (graphicPath.Operators[ci])
                {
                    case 0: //MoveToCommand

                        startX = (float)graphicPath.Points[pi++];
                        startY = (float)graphicPath.Points[pi++];

                        path.MoveToPoint(startX, startY);

                        break;

                    case 1: //LineToCommand

                        startX = (float)graphicPath.Points[pi++];
                        startY = (float)graphicPath.Points[pi++];

                        path.AddLineToPoint(startX, startY);

                        break;

                    case 2: //BezierCurveCommand

                        var cx1 = (float)graphicPath.Points[pi++];
                        var cy1 = (float)graphicPath.Points[pi++];
                        var cx2 = (float)graphicPath.Points[pi++];
                        var cy2 = (float)graphicPath.Points[pi++];
                        var x = (float)graphicPath.Points[pi++];
                        var y = (float)graphicPath.Points[pi++];

                        path.AddCurveToPoint(cx1, cy1, cx2, cy2, x, y);

                        startX = x;
                        startY = y;

                        break;

                    case 3: //SecondBezierCurveCommand

                        cx2 = (float)graphicPath.Points[pi++];
                        cy2 = (float)graphicPath.Points[pi++];
                        x = (float)graphicPath.Points[pi++];
                        y = (float)graphicPath.Points[pi++];

                        path.AddCurveToPoint(startX, startY, cx2, cy2, x, y);

                        startX = x;
                        startY = y;

                        break;

                    case 4: //FirstBezierCurveCommand

                        cx1 = (float)graphicPath.Points[pi++];
                        cy1 = (float)graphicPath.Points[pi++];
                        x = (float)graphicPath.Points[pi++];
                        y = (float)graphicPath.Points[pi++];

                        path.AddCurveToPoint(cx1, cy1, x, y, x, y);

                        startX = x;
                        startY = y;

                        break;

                    case 5: //CloseSegmentCommand

                        path.CloseSubpath();

                        break;

                }
                ci++;
            }

            return path;
        }

        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform { A = (float)matrix.M11, B = (float)matrix.M12, C = (float)matrix.M21, D = (float)matrix.M22, Tx = (float)matrix.TX, Ty = (float)matrix.TY };
        }

        internal static void FillBytes(byte[] buffer, byte value)
        {
            int start = 32;
            int i = 0;
            int end = start < buffer.Length ? start : buffer.Length;
            while (i < end)
            {
                buffer[i++] = value;
            }
            end = buffer.Length;
            while (i < end)
            {
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(start, end - i));
                i += start;
                start *= 2;
            }
        }

        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] items = new nfloat[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                items[i] = (nfloat)values[i];
            }

            return items;
        }

        internal static void TileBitmap(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface pattern)
        {
            // bitmap to be changed
            byte[] data = target.Bitmap;
            int w_b = target.Width;
            int h_b = target.Height;

            // bitmap taken as pattern
            byte[] data_p = pattern.Bitmap;
            int w_p = pattern.Width;
            int h_p = pattern.Height;

            for (int y = 0; y < h_b; y++)
            {
                for (int x = 0; x < w_b; x += w_p)
                {
                    Buffer.BlockCopy(data_p, (y % h_p) * w_p * 4, data, (y * w_b + x) * 4, Math.Min(w_p, w_b - x) * 4);
                }
            }
        }

        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            var cgblend = CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    cgblend = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    cgblend = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    cgblend = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    cgblend = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    cgblend = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    cgblend = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    cgblend = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    cgblend = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    cgblend = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    cgblend = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    cgblend = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    cgblend = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    cgblend = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    cgblend = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    cgblend = CGBlendMode.Luminosity;
                    break;
            }

            return cgblend;
        }
    }
}
