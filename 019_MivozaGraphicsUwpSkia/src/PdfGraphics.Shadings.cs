using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class LineSerializer
    {
        public LineSerializer()
        {
        }

        // number of colors levels in 'ramp'
        internal const int rootPath = 256;


        static PdfMatrix GetInverseMatrix(GraphicShading shading, PdfMatrix matrix)
        {
            PdfMatrix functionMatrix = new PdfMatrix();
            PdfCosArray txmatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (txmatrix != null)
            {
                functionMatrix = new PdfMatrix(
                        txmatrix.GetElementAsNumber(0),
                        txmatrix.GetElementAsNumber(1),
                        txmatrix.GetElementAsNumber(2),
                        txmatrix.GetElementAsNumber(3),
                        txmatrix.GetElementAsNumber(4),
                        txmatrix.GetElementAsNumber(5));
            }

            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();
            PdfMatrix functionInv = new PdfMatrix(functionMatrix);
            functionInv.Invert();
            invtxm.Multiply(functionInv, true);

            return invtxm;
        }

        static bool IntersectEdge(int y, double x0, double y0, double x1, double y1, ref double x)
        {
            if (y0 == y1)
                return false;

            if (y0 < y1)
            {
                if (y < y0 || y >= y1)
                    return false;
            }
            else
            {
                if (y < y1 || y >= y0)
                    return false;
            }

            x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
            return true;
        }

        // function-based shading
        internal static void FormatProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfMatrix invtxm = GetInverseMatrix(shading, matrix);
            if (invtxm is null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            double x0 = domain.GetElementAsNumber(0);
            double y0 = domain.GetElementAsNumber(2);
            double x1 = domain.GetElementAsNumber(1);
            double y1 = domain.GetElementAsNumber(3);

            // destination image size
            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] rs;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)opacity;

            int[][] pRow = surface.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // compute domain-space coordinates for (x,y)
                    double dx = (double)x;
                    double dy = (double)y;
                    invtxm.TransformPoint(ref dx, ref dy);
                    if (dx < x0 || dx > x1 || dy < y0 || dy > y1)
                        continue;

                    input[0] = dx;
                    input[1] = dy;
                    rs = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(rs, 0, rgb, 0, intent);

                    pRow[y][x] = (opacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                }
            }
        }

        // function-based shading
        internal static void FormatProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfMatrix invtxm = GetInverseMatrix(shading, matrix);
            if (invtxm is null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            double x0 = domain.GetElementAsNumber(0);
            double y0 = domain.GetElementAsNumber(2);
            double x1 = domain.GetElementAsNumber(1);
            double y1 = domain.GetElementAsNumber(3);

            // destination image size
            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] rs;
            byte[] color = new byte[4];
            color[3] = (byte)opacity;

            byte[][] pRow = surface.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // compute domain-space coordinates for (x,y)
                    double dx = (double)x;
                    double dy = (double)y;
                    invtxm.TransformPoint(ref dx, ref dy);
                    if (dx < x0 || dx > x1 || dy < y0 || dy > y1)
                        continue;

                    input[0] = dx;
                    input[1] = dy;
                    rs = shading.CalculateColor(input);
                    shading.ColorSpace.ConvertToRgb(rs, 0, color, 0, intent);
                    Buffer.BlockCopy(color, 0, pRow[y], x * 4, 4);
                }
            }
        }
        internal static void ShowPage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 4)
                return;

            double[] coords_array = new double[4];
            coords_array[0] = coords.GetElementAsNumber(0);
            coords_array[1] = coords.GetElementAsNumber(1);
            coords_array[2] = coords.GetElementAsNumber(2);
            coords_array[3] = coords.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double x0 = coords_array[0];
            double y0 = coords_array[1];
            double x1 = coords_array[2];
            double y1 = coords_array[3];
            double x = x1 - x0;
            double y = y1 - y0;
            double length = x * x + y * y;

            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();

            int[][] pRow = surface.Bitmap;
            int o = 3;
            int p = 2;
            int q = 1;
            int r = 0;

            double[] tt = new double[1];
            double[] ss;

            // now generate the color ramp
            byte[] ramp = new byte[4 * rootPath];
            byte[] rgb = new byte[3];
            for (int ii = 0; ii < rootPath; ii++)
            {
                tt[0] = ((t1 - t0) * ii) / (rootPath) + t0;
                ss = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(ss, 0, rgb, 0, intent);
                ramp[4 * ii + o] = (byte)opacity;
                ramp[4 * ii + p] = rgb[0];
                ramp[4 * ii + q] = rgb[1];
                ramp[4 * ii + r] = rgb[2];
            }

            // map each point to the image, then down into the color ramp, until each
            // point in the image has been given a color that's appropriate for its
            // distance along the ramp axis.
            for (int im_y = 0; im_y < height; ++im_y)
            {
                for (int im_x = 0; im_x < width; ++im_x)
                {
                    double phase_x = im_x;
                    double phase_y = im_y;
                    invtxm.TransformPoint(ref phase_x, ref phase_y);

                    // project onto the axis to get the position in the ramp
                    int ind = (int)(((phase_x - x0) * x + (phase_y - y0) * y) / (length) * 255.0);
                    if (ind < 0)
                    {
                        if (!shading.Extend[0]) // true if shading extends before domain start
                            continue;

                        ind = 0;
                    }
                    else if (ind >= rootPath)
                    {
                        if (!shading.Extend[1]) // true if shading extends past domain end
                            continue;

                        ind = 255;
                    }

                    Buffer.BlockCopy(ramp, ind * 4, pRow[im_y], im_x * 4, 4);
                }
            }
        }

        internal static void ShowPage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 4)
                return;

            double[] coords_array = new double[4];
            coords_array[0] = coords.GetElementAsNumber(0);
            coords_array[1] = coords.GetElementAsNumber(1);
            coords_array[2] = coords.GetElementAsNumber(2);
            coords_array[3] = coords.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double x0 = coords_array[0];
            double y0 = coords_array[1];
            double x1 = coords_array[2];
            double y1 = coords_array[3];
            double x = x1 - x0;
            double y = y1 - y0;
            double length = x * x + y * y;

            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();

            int red = 0;
            int green = 1;
            int blue = 2;
            int alpha = 3;
            byte[][] pRow = surface.Bitmap;
            double[] tt = new double[1];
            double[] ss;

            // now generate the color ramp
            byte[] ramp = new byte[4 * rootPath];
            byte[] rgb = new byte[3];
            for (int ii = 0; ii < rootPath; ii++)
            {
                tt[0] = ((t1 - t0) * ii) / (rootPath) + t0;
                ss = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(ss, 0, rgb, 0, intent);
                ramp[4 * ii + alpha] = (byte)opacity;
                ramp[4 * ii + red] = rgb[0];
                ramp[4 * ii + green] = rgb[1];
                ramp[4 * ii + blue] = rgb[2];
            }

            // map each point to the image, then down into the color ramp, until each
            // point in the image has been given a color that's appropriate for its
            // distance along the ramp axis.
            for (int im_y = 0; im_y < height; ++im_y)
            {
                for (int im_x = 0; im_x < width; ++im_x)
                {
                    double phase_x = im_x;
                    double phase_y = im_y;
                    invtxm.TransformPoint(ref phase_x, ref phase_y);

                    // project onto the axis to get the position in the ramp
                    int ind = (int)(((phase_x - x0) * x + (phase_y - y0) * y) / (length) * 255.0);

                    if (ind < 0)
                    {
                        if (!shading.Extend[0]) // true if shading extends before domain start
                            continue;

                        ind = 0;
                    }
                    else if (ind >= rootPath)
                    {
                        if (!shading.Extend[1]) // true if shading extends past domain end
                            continue;

                        ind = 255;
                    }

                    Buffer.BlockCopy(ramp, ind * 4, pRow[im_y], im_x * 4, 4);
                }
            }
        }

        internal static void ConnectProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 6)
                return;

            double[] coords_array = new double[6];
            coords_array[0] = coords.GetElementAsNumber(0);
            coords_array[1] = coords.GetElementAsNumber(1);
            coords_array[2] = coords.GetElementAsNumber(2);
            coords_array[3] = coords.GetElementAsNumber(3);
            coords_array[4] = coords.GetElementAsNumber(4);
            coords_array[5] = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double cst = ((coords_array[0] - coords_array[3]) * (coords_array[0] - coords_array[3]) +
                    (coords_array[1] - coords_array[4]) * (coords_array[1] - coords_array[4]) -
                    (coords_array[2] - coords_array[5]) * (coords_array[2] - coords_array[5]));

            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();

            bool use_closest_cylinder = false;
            if (coords_array[2] > coords_array[5])
            {
                if ((Math.Sqrt((coords_array[0] - coords_array[3]) * (coords_array[0] - coords_array[3]) +
                    (coords_array[1] - coords_array[4]) * (coords_array[1] - coords_array[4]))) < (coords_array[2] - coords_array[5]))
                {
                    use_closest_cylinder = true;
                }
            }


            int o = 3;
            int p = 2;
            int q = 1;
            int r = 0;

            int[][] pRow = surface.Bitmap;

            double[] tt = new double[1];
            double[] ss;

            // now generate the color ramp
            byte[] ramp = new byte[4 * rootPath];
            byte[] rgb = new byte[3];
            for (int ii = 0; ii < rootPath; ii++)
            {
                tt[0] = ((t1 - t0) * ii) / (rootPath) + t0;
                ss = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(ss, 0, rgb, 0, intent);
                ramp[4 * ii + o] = (byte)opacity;
                ramp[4 * ii + p] = rgb[0];
                ramp[4 * ii + q] = rgb[1];
                ramp[4 * ii + r] = rgb[2];
            }

            for (int im_y = 0; im_y < height; ++im_y)
            {
                for (int im_x = 0; im_x < width; ++im_x)
                {
                    double res_t;
                    double phase_x = im_x;
                    double phase_y = im_y;
                    invtxm.TransformPoint(ref phase_x, ref phase_y);

                    double B = -2 * ((phase_x - coords_array[0]) * (coords_array[3] - coords_array[0]) + (phase_y - coords_array[1]) * (coords_array[4] - coords_array[1]) + coords_array[2] * (coords_array[5] - coords_array[2]));
                    double C = ((phase_x - coords_array[0]) * (phase_x - coords_array[0]) + (phase_y - coords_array[1]) * (phase_y - coords_array[1]) - coords_array[2] * coords_array[2]);
                    if (cst == 0)
                    {
                        res_t = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * cst * C;
                        if (det < 0)
                        {
                            continue;
                        }
                        double sdet = Math.Sqrt(det);
                        double t0_c;
                        double t1_c;
                        if (cst > 0)
                        {
                            t0_c = (-B - sdet) / (2 * cst);
                            t1_c = (-B + sdet) / (2 * cst);
                        }
                        else
                        {
                            t1_c = (-B - sdet) / (2 * cst);
                            t0_c = (-B + sdet) / (2 * cst);
                        }
                        if (use_closest_cylinder)
                        {
                            if (t0_c >= 0 == true || shading.Extend[0] == true)
                            {
                                res_t = t0_c;
                            }
                            else
                            {
                                res_t = t1_c;
                            }
                        }
                        else
                        {
                            if ((t1_c <= 1 == true) || (shading.Extend[1]) == true)
                            {
                                res_t = t1_c;
                            }
                            else
                            {
                                res_t = t0_c;
                            }
                        }
                        if (coords_array[2] + res_t * (coords_array[5] - coords_array[2]) < 0)
                        {
                            continue;
                        }
                    }
                    int ind = (int)(res_t * 255.0);
                    if (ind < 0)
                    {
                        if (!shading.Extend[0]) // true if shading extends before domain start
                            continue;

                        ind = 0;
                    }
                    if (ind >= rootPath)
                    {
                        if (!shading.Extend[1]) // true if shading extends past domain end
                            continue;

                        ind = 255;
                    }

                    Buffer.BlockCopy(ramp, ind * 4, pRow[im_y], im_x * 4, 4);
                }
            }
        }

        internal static void ConnectProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 6)
                return;

            double[] coords_array = new double[6];
            coords_array[0] = coords.GetElementAsNumber(0);
            coords_array[1] = coords.GetElementAsNumber(1);
            coords_array[2] = coords.GetElementAsNumber(2);
            coords_array[3] = coords.GetElementAsNumber(3);
            coords_array[4] = coords.GetElementAsNumber(4);
            coords_array[5] = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double cst = ((coords_array[0] - coords_array[3]) * (coords_array[0] - coords_array[3]) +
                    (coords_array[1] - coords_array[4]) * (coords_array[1] - coords_array[4]) -
                    (coords_array[2] - coords_array[5]) * (coords_array[2] - coords_array[5]));

            int width = surface.Width;
            int height = surface.Height;

            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();

            bool use_closest_cylinder = false;
            if (coords_array[2] > coords_array[5])
            {
                if ((Math.Sqrt((coords_array[0] - coords_array[3]) * (coords_array[0] - coords_array[3]) +
                    (coords_array[1] - coords_array[4]) * (coords_array[1] - coords_array[4]))) < (coords_array[2] - coords_array[5]))
                {
                    use_closest_cylinder = true;
                }
            }


            int o = 3;
            int p = 0;
            int q = 1;
            int r = 2;
            
            byte[][] pRow = surface.Bitmap;

            double[] tt = new double[1];
            double[] ss;

            // now generate the color ramp
            byte[] ramp = new byte[4 * rootPath];
            byte[] rgb = new byte[3];
            for (int ii = 0; ii < rootPath; ii++)
            {
                tt[0] = ((t1 - t0) * ii) / (rootPath) + t0;
                ss = shading.CalculateColor(tt);
                shading.ColorSpace.ConvertToRgb(ss, 0, rgb, 0, intent);
                ramp[4 * ii + o] = (byte)opacity;
                ramp[4 * ii + p] = rgb[0];
                ramp[4 * ii + q] = rgb[1];
                ramp[4 * ii + r] = rgb[2];
            }

            for (int im_y = 0; im_y < height; ++im_y)
            {
                for (int im_x = 0; im_x < width; ++im_x)
                {
                    double res_t;
                    double phase_x = im_x;
                    double phase_y = im_y;
                    invtxm.TransformPoint(ref phase_x, ref phase_y);

                    double B = -2 * ((phase_x - coords_array[0]) * (coords_array[3] - coords_array[0]) + (phase_y - coords_array[1]) * (coords_array[4] - coords_array[1]) + coords_array[2] * (coords_array[5] - coords_array[2]));
                    double C = ((phase_x - coords_array[0]) * (phase_x - coords_array[0]) + (phase_y - coords_array[1]) * (phase_y - coords_array[1]) - coords_array[2] * coords_array[2]);
                    if (cst == 0)
                    {
                        res_t = -C / B;
                    }
                    else
                    {
                        double det = B * B - 4 * cst * C;
                        if (det < 0)
                        {
                            continue;
                        }
                        double sdet = Math.Sqrt(det);
                        double t0_c;
                        double t1_c;
                        if (cst > 0)
                        {
                            t0_c = (-B - sdet) / (2 * cst);
                            t1_c = (-B + sdet) / (2 * cst);
                        }
                        else
                        {
                            t1_c = (-B - sdet) / (2 * cst);
                            t0_c = (-B + sdet) / (2 * cst);
                        }
                        if (use_closest_cylinder)
                        {
                            if (t0_c >= 0 == true || shading.Extend[0] == true)
                            {
                                res_t = t0_c;
                            }
                            else
                            {
                                res_t = t1_c;
                            }
                        }
                        else
                        {
                            if (t1_c <= 1 == true || shading.Extend[1] == true)
                            {
                                res_t = t1_c;
                            }
                            else
                            {
                                res_t = t0_c;
                            }
                        }
                        if (coords_array[2] + res_t * (coords_array[5] - coords_array[2]) < 0)
                        {
                            continue;
                        }
                    }
                    int ind = (int)(res_t * 255.0);
                    if (ind < 0)
                    {
                        if (!shading.Extend[0]) // true if shading extends before domain start
                            continue;

                        ind = 0;
                    }
                    if (ind >= rootPath)
                    {
                        if (!shading.Extend[1]) // true if shading extends past domain end
                            continue;

                        ind = 255;
                    }

                    Buffer.BlockCopy(ramp, ind * 4, pRow[im_y], im_x * 4, 4);
                }
            }
        }

        internal static void OrderStore(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int intent)
        {
            ActivatorContext ctx = new ActivatorContext();

            if (false == ctx.HideEmulator(shading))
                return;

            ActivatorSerializer[] triangleBuffer =
            {
                new ActivatorSerializer(),
                new ActivatorSerializer(),
                new ActivatorSerializer()
            };

            while (ctx.GenerateSelection == false)
            {
                ActivatorSerializer input = new ActivatorSerializer();

                int ret = ctx.ChangeConnection(input, matrix, intent);
                if (ret == 0)
                {
                    triangleBuffer[0] = input;
                    for (int j = 1; j < 3; ++j)
                    {
                        ret = ctx.ChangeConnection(triangleBuffer[j], matrix, intent);
                        // If format of 2 & 3 triangle is identical to triangle 0,
                        // it shouldn't happen - but it's theoretically possible.
                        // So ignore return code.
                    }
                }
                else
                {
                    // If ctx.format was triangle 0 and 1, then new ctx.format is 1
                    // so copy (vertexes of) triangle 1 to 0
                    if (ret == 1)
                        triangleBuffer[0] = triangleBuffer[1];

                    // If ctx.format was triangle 0,1 or 2, then new ctx.format is 2
                    // So copy triangle 2 to 1
                    triangleBuffer[1] = triangleBuffer[2];

                    // Copy current triangle to 2
                    triangleBuffer[2] = input; // [2] is needed for first test
                }

                FillTriangle(surface, opacity, triangleBuffer);
            } // loop over triangles
        }

        internal static void OrderStore(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int intent)
        {
            ActivatorContext ctx = new ActivatorContext();

            if (false == ctx.HideEmulator(shading))
                return;

            ActivatorSerializer[] triangleBuffer =
            {
                new ActivatorSerializer(),
                new ActivatorSerializer(),
                new ActivatorSerializer()
            };

            while (ctx.GenerateSelection == false)
            {
                ActivatorSerializer input = new ActivatorSerializer();

                int ret = ctx.ChangeConnection(input, matrix, intent);
                if (ret == 0)
                {
                    triangleBuffer[0] = input;
                    for (int j = 1; j < 3; ++j)
                    {
                        ret = ctx.ChangeConnection(triangleBuffer[j], matrix, intent);
                        // If format of 2 & 3 triangle is identical to triangle 0,
                        // it shouldn't happen - but it's theoretically possible.
                        // So ignore return code.
                    }
                }
                else
                {
                    // If ctx.format was triangle 0 and 1, then new ctx.format is 1
                    // so copy (vertexes of) triangle 1 to 0
                    if (ret == 1)
                        triangleBuffer[0] = triangleBuffer[1];

                    // If ctx.format was triangle 0,1 or 2, then new ctx.format is 2
                    // So copy triangle 2 to 1
                    triangleBuffer[1] = triangleBuffer[2];

                    // Copy current triangle to 2
                    triangleBuffer[2] = input; // [2] is needed for first test
                }

                FillTriangle(surface, opacity, triangleBuffer);
            } // loop over triangles

        }
        internal static void ClosePage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int opacity, int intent)
        {
            int v = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (v < 2) // lattice has no triangle
                return;

            ActivatorContext ctx = new ActivatorContext();

            if (false == ctx.HideEmulator(shading))
                return;

            ActivatorSerializer[] triangleBuffer = new ActivatorSerializer[v * 2];
            for (int j = 0; j < triangleBuffer.Length; ++j)
            {
                triangleBuffer[j] = new ActivatorSerializer();
            }

            // load first lattice triangles
            if (false == ctx.ProcessEmulator(triangleBuffer, 0, v, matrix, intent))
                return;

            int i = 0; // parity
            int ii;
            int jj;

            while (true)
            {
                ii = i * v;
                jj = (1 - i) * v;
                // load others triangles
                if (false == ctx.ProcessEmulator(triangleBuffer, jj, v, matrix, intent))
                    return;

                ActivatorSerializer[] buffer = new ActivatorSerializer[3]; // triangle vertexes
                for (int rr = 1; rr < v; ++rr)
                {
                    buffer[0] = triangleBuffer[ii + rr];
                    buffer[1] = triangleBuffer[jj + rr - 1];
                    buffer[2] = triangleBuffer[ii + rr - 1];

                    FillTriangle(surface, opacity, buffer);

                    buffer[2] = triangleBuffer[jj + rr];
                    FillTriangle(surface, opacity, buffer);
                }
                i = 1 - i;
            }
        }

        internal static void ClosePage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int opacity, int intent)
        {
            int v = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (v < 2) // lattice has no triangle
                return;

            ActivatorContext ctx = new ActivatorContext();

            if (false == ctx.HideEmulator(shading))
                return;

            ActivatorSerializer[] triangleBuffer = new ActivatorSerializer[v * 2];
            for (int j = 0; j < triangleBuffer.Length; ++j)
            {
                triangleBuffer[j] = new ActivatorSerializer();
            }

            // load first lattice triangles
            if (false == ctx.ProcessEmulator(triangleBuffer, 0, v, matrix, intent))
                return;

            int i = 0; // parity
            int ii;
            int jj;

            while (true)
            {
                ii = i * v;
                jj = (1 - i) * v;
                // load others triangles
                if (false == ctx.ProcessEmulator(triangleBuffer, jj, v, matrix, intent))
                    return;

                ActivatorSerializer[] buffer = new ActivatorSerializer[3]; // triangle vertexes
                for (int rr = 1; rr < v; ++rr)
                {
                    buffer[0] = triangleBuffer[ii + rr];
                    buffer[1] = triangleBuffer[jj + rr - 1];
                    buffer[2] = triangleBuffer[ii + rr - 1];

                    FillTriangle(surface, opacity, buffer);

                    buffer[2] = triangleBuffer[jj + rr];
                    FillTriangle(surface, opacity, buffer);
                }
                i = 1 - i;
            }
        }

        static void FillTriangle(PdfStripRenderingSurface<int> surface, int opacity, ActivatorSerializer[] vertices)
        {
            double min = vertices[0].activeTimer;
            double max = vertices[0].activeTimer;

            for (int i = 1; i < 3; ++i)
            {
                if (min > vertices[i].activeTimer)
                    min = vertices[i].activeTimer;

                if (max < vertices[i].activeTimer)
                    max = vertices[i].activeTimer;
            }

            if (min == max)
                return;

            int minY = (int)Math.Floor(min);
            int maxY = (int)Math.Ceiling(max);

            if (minY < 0)
                minY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] rgb = new byte[4];
            double[] x = new double[3];
            double[] I = new double[3];
            double[] C1 = new double[3];
            double[] C2 = new double[3];

            int o = 2;
            int p = 1;
            int q = 0;
            int r = 3;
            int[][] pRow = surface.Bitmap;
            rgb[r] = (byte)opacity;

            if (maxY >= height)
                maxY = height - 1;

            for (int y = minY; y <= maxY; ++y)
            {
                int pos = 0;

                // loop over edges
                for (int i = 0; i < 3; ++i)
                {
                    ActivatorSerializer p0 = vertices[i];
                    ActivatorSerializer p1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(y, p0.rootPath, p0.activeTimer, p1.rootPath, p1.activeTimer, ref x[pos]))
                    {
                        I[pos] = p0.wrapperMap +
                                        (p1.wrapperMap - p0.wrapperMap) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);

                        C1[pos] = p0.variableSet +
                                        (p1.variableSet - p0.variableSet) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);

                        C2[pos] = p0.idToken +
                                        (p1.idToken - p0.idToken) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);
                        ++pos;
                    }
                }

                // edge not parallel to scanline
                if (pos == 2)
                {
                    int xx0;
                    int xx1;
                    int v0;
                    int v1;

                    if (x[0] < x[1])
                    {
                        xx0 = (int)Math.Floor(x[0]);
                        xx1 = (int)Math.Ceiling(x[1]);
                        v0 = 0;
                        v1 = 1;
                    }
                    else
                    {
                        xx0 = (int)Math.Floor(x[1]);
                        xx1 = (int)Math.Ceiling(x[0]);
                        v0 = 1;
                        v1 = 0;
                    }

                    int x0 = xx0;
                    int x1 = xx1;
                    if (x0 < 0)
                        x0 = 0;

                    if (x1 > width)
                        x1 = width;

                    double delta_rr = (I[v1] - I[v0]) / (xx1 - xx0);
                    double delta_c1 = (C1[v1] - C1[v0]) / (xx1 - xx0);
                    double delta_c2 = (C2[v1] - C2[v0]) / (xx1 - xx0);
                    double rr = I[v0] + (x0 - xx0) * delta_rr;
                    double c1 = C1[v0] + (x0 - xx0) * delta_c1;
                    double c2 = C2[v0] + (x0 - xx0) * delta_c2;

                    for (int xx = x0; xx < x1; ++xx)
                    {
                        rr += delta_rr;
                        c1 += delta_c1;
                        c2 += delta_c2;

                        rgb[o] = (byte)((rr * 255) + 0.5);
                        rgb[p] = (byte)((c1 * 255) + 0.5);
                        rgb[q] = (byte)((c2 * 255) + 0.5);

                        Buffer.BlockCopy(rgb, 0, pRow[y], xx * 4, 4);
                    }
                }
            }
        }

        static void FillTriangle(PdfStripRenderingSurface<byte> surface, int opacity, ActivatorSerializer[] vertices)
        {
            double min = vertices[0].activeTimer;
            double max = vertices[0].activeTimer;

            for (int i = 1; i < 3; ++i)
            {
                if (min > vertices[i].activeTimer)
                    min = vertices[i].activeTimer;

                if (max < vertices[i].activeTimer)
                    max = vertices[i].activeTimer;
            }

            if (min == max)
                return;

            int minY = (int)Math.Floor(min);
            int maxY = (int)Math.Ceiling(max);

            if (minY < 0)
                minY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] rgb = new byte[4];
            double[] x = new double[3];
            double[] I = new double[3];
            double[] C1 = new double[3];
            double[] C2 = new double[3];
            int o = 0;
            int p = 1;
            int q = 2;
            int r = 3;
            byte[][] pRow = surface.Bitmap;
            rgb[r] = (byte)opacity;

            if (maxY >= height)
                maxY = height - 1;

            for (int y = minY; y <= maxY; ++y)
            {
                int pos = 0;

                // loop over edges
                for (int i = 0; i < 3; ++i)
                {
                    ActivatorSerializer p0 = vertices[i];
                    ActivatorSerializer p1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(y, p0.rootPath, p0.activeTimer, p1.rootPath, p1.activeTimer, ref x[pos]))
                    {
                        I[pos] = p0.wrapperMap +
                                        (p1.wrapperMap - p0.wrapperMap) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);

                        C1[pos] = p0.variableSet +
                                        (p1.variableSet - p0.variableSet) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);

                        C2[pos] = p0.idToken +
                                        (p1.idToken - p0.idToken) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);
                        ++pos;
                    }
                }

                // edge not parallel to scanline
                if (pos == 2)
                {
                    int xx0;
                    int xx1;
                    int v0;
                    int v1;

                    if (x[0] < x[1])
                    {
                        xx0 = (int)Math.Floor(x[0]);
                        xx1 = (int)Math.Ceiling(x[1]);
                        v0 = 0;
                        v1 = 1;
                    }
                    else
                    {
                        xx0 = (int)Math.Floor(x[1]);
                        xx1 = (int)Math.Ceiling(x[0]);
                        v0 = 1;
                        v1 = 0;
                    }

                    int x0 = xx0;
                    int x1 = xx1;
                    if (x0 < 0)
                        x0 = 0;

                    if (x1 > width)
                        x1 = width;

                    double delta_rr = (I[v1] - I[v0]) / (xx1 - xx0);
                    double delta_c1 = (C1[v1] - C1[v0]) / (xx1 - xx0);
                    double delta_c2 = (C2[v1] - C2[v0]) / (xx1 - xx0);
                    double rr = I[v0] + (x0 - xx0) * delta_rr;
                    double c1 = C1[v0] + (x0 - xx0) * delta_c1;
                    double c2 = C2[v0] + (x0 - xx0) * delta_c2;

                    for (int xx = x0; xx < x1; ++xx)
                    {
                        rr += delta_rr;
                        c1 += delta_c1;
                        c2 += delta_c2;

                        rgb[o] = (byte)((rr * 255) + 0.5);
                        rgb[p] = (byte)((c1 * 255) + 0.5);
                        rgb[q] = (byte)((c2 * 255) + 0.5);

                        Buffer.BlockCopy(rgb, 0, pRow[y], xx * 4, 4);
                    }
                }
            }
        }

        internal static void FormatProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfMatrix invtxm = GetInverseMatrix(shading, matrix);
            if (invtxm is null)
                return;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
                return;

            double x0 = domain.GetElementAsNumber(0);
            double y0 = domain.GetElementAsNumber(2);
            double x1 = domain.GetElementAsNumber(1);
            double y1 = domain.GetElementAsNumber(3);

            // destination image size
            int width = surface.Width;
            int height = surface.Height;

            double[] input = new double[2];
            double[] rs;
            byte[] rgb = new byte[4];
            rgb[3] = (byte)opacity;

            PdfIntRenderingSurface isurf = surface as PdfIntRenderingSurface;

            if (isurf != null)
            {
                int[] pRow = isurf.Bitmap;

                // loop over destination pixels 
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        // compute domain-space coordinates for (x,y)
                        double dx = (double)x;
                        double dy = (double)y;
                        invtxm.TransformPoint(ref dx, ref dy);
                        if (dx < x0 || dx > x1 || dy < y0 || dy > y1)
                            continue;

                        input[0] = dx;
                        input[1] = dy;
                        rs = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(rs, 0, rgb, 0, intent);

                        pRow[y * width + x] = (opacity << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
                return;
            }

            PdfByteRenderingSurface bsurf = surface as PdfByteRenderingSurface;

            if (bsurf != null)
            {
                byte[] pRow = bsurf.Bitmap;

                // loop over destination pixels 
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        // compute domain-space coordinates for (x,y)
                        double dx = (double)x;
                        double dy = (double)y;
                        invtxm.TransformPoint(ref dx, ref dy);
                        if (dx < x0 || dx > x1 || dy < y0 || dy > y1)
                            continue;

                        input[0] = dx;
                        input[1] = dy;
                        rs = shading.CalculateColor(input);
                        shading.ColorSpace.ConvertToRgb(rs, 0, rgb, 0, intent);
                        Buffer.BlockCopy(rgb, 0, pRow, (y * width + x) * 4, 4);
                    }
                }
            }
        }
        internal static void ShowPage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 4)
                return;

            double[] coords_array = new double[4];
            coords_array[0] = coords.GetElementAsNumber(0);
            coords_array[1] = coords.GetElementAsNumber(1);
            coords_array[2] = coords.GetElementAsNumber(2);
            coords_array[3] = coords.GetElementAsNumber(3);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = surface.Width;
            int height = surface.Height;

            double x0 = coords_array[0];
            double y0 = coords_array[1];
            double x1 = coords_array[2];
            double y1 = coords_array[3];
            double x = x1 - x0;
            double y = y1 - y0;
            double length = x * x + y * y;

            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();

            Array bitmap = null;
            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha = 0;

            PdfIntRenderingSurface isurf = surface as PdfIntRenderingSurface;
            if (isurf != null)
            {
                bitmap = isurf.Bitmap;

                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface bsurf = surface as PdfByteRenderingSurface;

                if (bsurf != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    bitmap = bsurf.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] tt = new double[1];
                double[] ss;

                // now generate the color ramp
                byte[] ramp = new byte[4 * rootPath];
                byte[] rgb = new byte[3];
                for (int ii = 0; ii < rootPath; ii++)
                {
                    tt[0] = ((t1 - t0) * ii) / (rootPath) + t0;
                    ss = shading.CalculateColor(tt);
                    shading.ColorSpace.ConvertToRgb(ss, 0, rgb, 0, intent);
                    ramp[4 * ii + alpha] = (byte)opacity;
                    ramp[4 * ii + red] = rgb[0];
                    ramp[4 * ii + green] = rgb[1];
                    ramp[4 * ii + blue] = rgb[2];
                }

                // map each point to the image, then down into the color ramp, until each
                // point in the image has been given a color that's appropriate for its
                // distance along the ramp axis.
                for (int im_y = 0; im_y < height; ++im_y)
                {
                    for (int im_x = 0; im_x < width; ++im_x)
                    {
                        double phase_x = im_x;
                        double phase_y = im_y;
                        invtxm.TransformPoint(ref phase_x, ref phase_y);

                        // project onto the axis to get the position in the ramp
                        int ind = (int)(((phase_x - x0) * x + (phase_y - y0) * y) / (length) * 255.0);
                        if (ind < 0)
                        {
                            if (!shading.Extend[0]) // true if shading extends before domain start
                                continue;

                            ind = 0;
                        }
                        else if (ind >= rootPath)
                        {
                            if (!shading.Extend[1]) // true if shading extends past domain end
                                continue;

                            ind = 255;
                        }

                        Buffer.BlockCopy(ramp, ind * 4, bitmap, ((im_y * width) + im_x) * 4, 4);
                    }
                }
            }
        }

        internal static void ConnectProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int intent)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords is null || coords.Length < 6)
                return;

            double[] coords_array = new double[6];
            coords_array[0] = coords.GetElementAsNumber(0);
            coords_array[1] = coords.GetElementAsNumber(1);
            coords_array[2] = coords.GetElementAsNumber(2);
            coords_array[3] = coords.GetElementAsNumber(3);
            coords_array[4] = coords.GetElementAsNumber(4);
            coords_array[5] = coords.GetElementAsNumber(5);

            double t0 = 0.0;
            double t1 = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double cst = ((coords_array[0] - coords_array[3]) * (coords_array[0] - coords_array[3]) +
                    (coords_array[1] - coords_array[4]) * (coords_array[1] - coords_array[4]) -
                    (coords_array[2] - coords_array[5]) * (coords_array[2] - coords_array[5]));

            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix invtxm = new PdfMatrix(matrix);
            invtxm.Invert();

            bool use_closest_cylinder = false;
            if (coords_array[2] > coords_array[5])
            {
                if ((Math.Sqrt((coords_array[0] - coords_array[3]) * (coords_array[0] - coords_array[3]) +
                    (coords_array[1] - coords_array[4]) * (coords_array[1] - coords_array[4]))) < (coords_array[2] - coords_array[5]))
                {
                    use_closest_cylinder = true;
                }
            }

            Array bitmap = null;
            int red = 0;
            int green = 0;
            int blue = 0;
            int alpha = 0;

            PdfIntRenderingSurface isurf = surface as PdfIntRenderingSurface;
            if (isurf != null)
            {
                bitmap = isurf.Bitmap;

                alpha = 3;
                red = 2;
                green = 1;
                blue = 0;
            }
            else
            {
                PdfByteRenderingSurface bsurf = surface as PdfByteRenderingSurface;

                if (bsurf != null)
                {
                    red = 0;
                    green = 1;
                    blue = 2;
                    alpha = 3;
                    bitmap = bsurf.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] tt = new double[1];
                double[] ss;

                // now generate the color ramp
                byte[] ramp = new byte[4 * rootPath];
                byte[] rgb = new byte[3];
                for (int ii = 0; ii < rootPath; ii++)
                {
                    tt[0] = ((t1 - t0) * ii) / (rootPath) + t0;
                    ss = shading.CalculateColor(tt);
                    shading.ColorSpace.ConvertToRgb(ss, 0, rgb, 0, intent);
                    ramp[4 * ii + alpha] = (byte)opacity;
                    ramp[4 * ii + red] = rgb[0];
                    ramp[4 * ii + green] = rgb[1];
                    ramp[4 * ii + blue] = rgb[2];
                }

                for (int im_y = 0; im_y < height; ++im_y)
                {
                    for (int im_x = 0; im_x < width; ++im_x)
                    {
                        double res_t;
                        double phase_x = im_x;
                        double phase_y = im_y;
                        invtxm.TransformPoint(ref phase_x, ref phase_y);

                        double B = -2 * ((phase_x - coords_array[0]) * (coords_array[3] - coords_array[0]) + (phase_y - coords_array[1]) * (coords_array[4] - coords_array[1]) + coords_array[2] * (coords_array[5] - coords_array[2]));
                        double C = ((phase_x - coords_array[0]) * (phase_x - coords_array[0]) + (phase_y - coords_array[1]) * (phase_y - coords_array[1]) - coords_array[2] * coords_array[2]);
                        if (cst == 0)
                        {
                            res_t = -C / B;
                        }
                        else
                        {
                            double det = B * B - 4 * cst * C;
                            if (det < 0)
                            {
                                continue;
                            }
                            double sdet = Math.Sqrt(det);
                            double t0_c;
                            double t1_c;
                            if (cst > 0)
                            {
                                t0_c = (-B - sdet) / (2 * cst);
                                t1_c = (-B + sdet) / (2 * cst);
                            }
                            else
                            {
                                t1_c = (-B - sdet) / (2 * cst);
                                t0_c = (-B + sdet) / (2 * cst);
                            }
                            if (use_closest_cylinder)
                            {
                                if (t0_c >= 0 == true || shading.Extend[0] == true)
                                {
                                    res_t = t0_c;
                                }
                                else
                                {
                                    res_t = t1_c;
                                }
                            }
                            else
                            {
                                if ((t1_c <= 1 == true) || (shading.Extend[1]) == true)
                                {
                                    res_t = t1_c;
                                }
                                else
                                {
                                    res_t = t0_c;
                                }
                            }
                            if (coords_array[2] + res_t * (coords_array[5] - coords_array[2]) < 0)
                            {
                                continue;
                            }
                        }
                        int ind = (int)(res_t * 255.0);
                        if (ind < 0)
                        {
                            if (!shading.Extend[0]) // true if shading extends before domain start
                                continue;

                            ind = 0;
                        }
                        if (ind >= rootPath)
                        {
                            if (!shading.Extend[1]) // true if shading extends past domain end
                                continue;

                            ind = 255;
                        }

                        Buffer.BlockCopy(ramp, ind * 4, bitmap, ((im_y * width) + im_x) * 4, 4);
                    }
                }
            }
        }

        internal static void OrderStore(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int intent)
        {
            ActivatorContext ctx = new ActivatorContext();

            if (false == ctx.HideEmulator(shading))
                return;

            ActivatorSerializer[] triangleBuffer =
            {
                new ActivatorSerializer(),
                new ActivatorSerializer(),
                new ActivatorSerializer()
            };

            while (ctx.GenerateSelection == false)
            {
                ActivatorSerializer input = new ActivatorSerializer();

                int ret = ctx.ChangeConnection(input, matrix, intent);
                if (ret == 0)
                {
                    triangleBuffer[0] = input;
                    for (int j = 1; j < 3; ++j)
                    {
                        ret = ctx.ChangeConnection(triangleBuffer[j], matrix, intent);
                        // If format of 2 & 3 triangle is identical to triangle 0,
                        // it shouldn't happen - but it's theoretically possible.
                        // So ignore return code.
                    }
                }
                else
                {
                    // If ctx.format was triangle 0 and 1, then new ctx.format is 1
                    // so copy (vertexes of) triangle 1 to 0
                    if (ret == 1)
                        triangleBuffer[0] = triangleBuffer[1];

                    // If ctx.format was triangle 0,1 or 2, then new ctx.format is 2
                    // So copy triangle 2 to 1
                    triangleBuffer[1] = triangleBuffer[2];

                    // Copy current triangle to 2
                    triangleBuffer[2] = input; // [2] is needed for first test
                }

                FillTriangle(surface, opacity, triangleBuffer);
            } // loop over triangles
        }

        internal static void ClosePage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int opacity, int intent)
        {
            int v = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (v < 2) // lattice has no triangle
                return;

            ActivatorContext ctx = new ActivatorContext();

            if (false == ctx.HideEmulator(shading))
                return;

            ActivatorSerializer[] triangleBuffer = new ActivatorSerializer[v * 2];
            for (int j = 0; j < triangleBuffer.Length; ++j)
            {
                triangleBuffer[j] = new ActivatorSerializer();
            }

            // load first lattice triangles
            if (false == ctx.ProcessEmulator(triangleBuffer, 0, v, matrix, intent))
                return;

            int i = 0; // parity
            int ii;
            int jj;

            while (true)
            {
                ii = i * v;
                jj = (1 - i) * v;
                // load others triangles
                if (false == ctx.ProcessEmulator(triangleBuffer, jj, v, matrix, intent))
                    return;

                ActivatorSerializer[] buffer = new ActivatorSerializer[3]; // triangle vertexes
                for (int rr = 1; rr < v; ++rr)
                {
                    buffer[0] = triangleBuffer[ii + rr];
                    buffer[1] = triangleBuffer[jj + rr - 1];
                    buffer[2] = triangleBuffer[ii + rr - 1];

                    FillTriangle(surface, opacity, buffer);

                    buffer[2] = triangleBuffer[jj + rr];
                    FillTriangle(surface, opacity, buffer);
                }
                i = 1 - i;
            }
        }

        static void FillTriangle(PdfRenderingSurface surface, int opacity, ActivatorSerializer[] vertices)
        {
            double min = vertices[0].activeTimer;
            double max = vertices[0].activeTimer;

            for (int i = 1; i < 3; ++i)
            {
                if (min > vertices[i].activeTimer)
                    min = vertices[i].activeTimer;

                if (max < vertices[i].activeTimer)
                    max = vertices[i].activeTimer;
            }

            if (min == max)
                return;

            int minY = (int)Math.Floor(min);
            int maxY = (int)Math.Ceiling(max);

            if (minY < 0)
                minY = 0;

            int width = surface.Width;
            int height = surface.Height;

            byte[] rgb = new byte[4];
            double[] x = new double[3];
            double[] I = new double[3];
            double[] C1 = new double[3];
            double[] C2 = new double[3];
            Array array = null;
            int o = 0;
            int p = 0;
            int q = 0;
            int r = 0;
            PdfIntRenderingSurface isurf = surface as PdfIntRenderingSurface;
            if (isurf != null)
            {
                array = isurf.Bitmap;
                r = 3;
                o = 2;
                p = 1;
                q = 0;
            }
            else
            {
                PdfByteRenderingSurface bsurf = surface as PdfByteRenderingSurface;
                if (bsurf != null)
                {
                    o = 0;
                    p = 1;
                    q = 2;
                    r = 3;
                    array = bsurf.Bitmap;
                }
            }

            rgb[r] = (byte)opacity;

            if (maxY >= height)
                maxY = height - 1;

            for (int y = minY; y <= maxY; ++y)
            {
                int pos = 0;

                // loop over edges
                for (int i = 0; i < 3; ++i)
                {
                    ActivatorSerializer p0 = vertices[i];
                    ActivatorSerializer p1 = vertices[(i + 1) % 3];

                    if (IntersectEdge(y, p0.rootPath, p0.activeTimer, p1.rootPath, p1.activeTimer, ref x[pos]))
                    {
                        I[pos] = p0.wrapperMap +
                                        (p1.wrapperMap - p0.wrapperMap) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);

                        C1[pos] = p0.variableSet +
                                        (p1.variableSet - p0.variableSet) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);

                        C2[pos] = p0.idToken +
                                        (p1.idToken - p0.idToken) *
                                        (y - p0.activeTimer) /
                                        (p1.activeTimer - p0.activeTimer);
                        ++pos;
                    }
                }

                // edge not parallel to scanline
                if (pos == 2)
                {
                    int xx0;
                    int xx1;
                    int v0;
                    int v1;

                    if (x[0] < x[1])
                    {
                        xx0 = (int)Math.Floor(x[0]);
                        xx1 = (int)Math.Ceiling(x[1]);
                        v0 = 0;
                        v1 = 1;
                    }
                    else
                    {
                        xx0 = (int)Math.Floor(x[1]);
                        xx1 = (int)Math.Ceiling(x[0]);
                        v0 = 1;
                        v1 = 0;
                    }

                    int x0 = xx0;
                    int x1 = xx1;
                    if (x0 < 0)
                        x0 = 0;

                    if (x1 > width)
                        x1 = width;

                    double delta_rr = (I[v1] - I[v0]) / (xx1 - xx0);
                    double delta_c1 = (C1[v1] - C1[v0]) / (xx1 - xx0);
                    double delta_c2 = (C2[v1] - C2[v0]) / (xx1 - xx0);
                    double rr = I[v0] + (x0 - xx0) * delta_rr;
                    double c1 = C1[v0] + (x0 - xx0) * delta_c1;
                    double c2 = C2[v0] + (x0 - xx0) * delta_c2;

                    for (int xx = x0; xx < x1; ++xx)
                    {
                        rr += delta_rr;
                        c1 += delta_c1;
                        c2 += delta_c2;

                        rgb[o] = (byte)((rr * 255) + 0.5);
                        rgb[p] = (byte)((c1 * 255) + 0.5);
                        rgb[q] = (byte)((c2 * 255) + 0.5);

                        Buffer.BlockCopy(rgb, 0, array, ((y * width) + xx) * 4, 4);
                    }
                }
            }
        }
    }
}
