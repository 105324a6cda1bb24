using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Functions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Contains helper functions that rasterize shadings into rendering surfaces
    /// </summary>
    class RegistryDictionary
    {
        /// <summary>
        /// Number of color entries in function table
        /// </summary>
        internal const int previousOutput = 256;

        /// <summary>
        /// Builds the matrix that maps device pixels into the shading space
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">transformation matrix of the shading space</param>
        private static PdfMatrix EditConnection(GraphicShading previousOutput, PdfMatrix activeLock)
        {
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = previousOutput.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            }

            PdfMatrix inverse = new PdfMatrix(activeLock);
            inverse.Invert();
            PdfMatrix shadingInverse = new PdfMatrix(shadingMatrix);
            shadingInverse.Invert();
            inverse.Multiply(shadingInverse, true);
            return inverse;
        }

        /// <summary>
        /// Renders a function-based shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void NavigateTemplate(GraphicShading previousOutput, PdfStripRenderingSurface<int> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            PdfMatrix l = EditConnection(previousOutput, lastNames);
            if (l == null)
            {
                return;
            }

            // get domain array

            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (dom.Length < 4)
            {
                return;
            }
            double d = dom.GetElementAsNumber(0), d1 = dom.GetElementAsNumber(1), d2 = dom.GetElementAsNumber(2), d3 = dom.GetElementAsNumber(3);

            int w = activeLock.Width;
            int h = activeLock.Height;

            double[] reg = new double[2];
            double[] color;
            byte[] output = new byte[4];
            output[3] = (byte)firstColor;

            int[][] bmp = activeLock.Bitmap;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    l.TransformPoint(ref x, ref y);
                    if (!((x < d) || (x > d1) || (y < d2) || (y > d3)))
                    {
                        reg[0] = x;
                        reg[1] = y;
                        color = previousOutput.CalculateColor(reg);

                        previousOutput.ColorSpace.ConvertToRgb(color, 0, output, 0, rootSession);

                        bmp[i][j] = (firstColor << 24) + (output[0] << 16) + (output[1] << 8) + output[2];
                    }

                }
            }
        }

        /// <summary>
        /// Renders a function-based shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void NavigateTemplate(GraphicShading previousOutput, PdfStripRenderingSurface<byte> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            PdfMatrix l = EditConnection(previousOutput, lastNames);
            if (l == null)
            {
                return;
            }

            // get domain array

            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (dom.Length < 4)
            {
                return;
            }
            double d = dom.GetElementAsNumber(0), d1 = dom.GetElementAsNumber(1), d2 = dom.GetElementAsNumber(2), d3 = dom.GetElementAsNumber(3);

            int w = activeLock.Width;
            int h = activeLock.Height;

            double[] reg = new double[2];
            double[] color;
            byte[] output = new byte[4];
            output[3] = (byte)firstColor;

            byte[][] bmp = activeLock.Bitmap;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    l.TransformPoint(ref x, ref y);
                    if (!((x < d) || (x > d1) || (y < d2) || (y > d3)))
                    {
                        reg[0] = x;
                        reg[1] = y;
                        color = previousOutput.CalculateColor(reg);

                        previousOutput.ColorSpace.ConvertToRgb(color, 0, output, 0, rootSession);

                        System.Buffer.BlockCopy(output, 0, bmp[i], j * 4, 4);

                    }

                }
            }
        }

        /// <summary>
        /// Renders an axial shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void SplitStore(GraphicShading previousOutput, PdfStripRenderingSurface<int> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            // get coords array
            PdfCosArray coo = previousOutput.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coo == null || coo.Length < 4)
            {
                return;
            }
            double d = coo.GetElementAsNumber(0), d1 = coo.GetElementAsNumber(1), d2 = coo.GetElementAsNumber(2), d3 = coo.GetElementAsNumber(3);

            // get domain array startValue endValue
            double s = 0.0, e = 1.0;
            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dom != null)
            {
                if (dom.Length > 1)
                {
                    s = dom.GetElementAsNumber(0);
                    e = dom.GetElementAsNumber(1);
                }
            }

            int w = activeLock.Width;
            int h = activeLock.Height;
            double ca = d2 - d;
            double c = d3 - d1;
            double r2 = ca * ca + c * c;

            PdfMatrix mat = new PdfMatrix(lastNames);
            mat.Invert();

            int[][] bmp = activeLock.Bitmap;

            const int a = 3, r = 2, g = 1, b = 0;

            double[] reg = new double[1];
            double[] color;
            byte[] wl = new byte[1024];
            byte[] cl = new byte[3];

            for (int i = 0; i < RegistryDictionary.previousOutput; i++)
            {
                reg[0] = ((e - s) * i) / 256 + s;
                color = previousOutput.CalculateColor(reg);
                previousOutput.ColorSpace.ConvertToRgb(color, 0, cl, 0, rootSession);

                // alpha component
                wl[i * 4 + a] = (byte)firstColor;
                // rgb components
                wl[i * 4 + r] = cl[0];
                wl[i * 4 + g] = cl[1];
                wl[i * 4 + b] = cl[2];
            }

            // go through pixels
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    mat.TransformPoint(ref x, ref y);

                    int ind = (int)((((x - d) * ca + (y - d1) * c) / r2) * 255.0);
                    if (ind < 0)
                    {
                        if (!previousOutput.Extend[0])
                        {
                            continue;
                        }
                        ind = 0;
                    }
                    else if (ind >= RegistryDictionary.previousOutput)
                    {
                        if (!previousOutput.Extend[1])
                        {
                            continue;
                        }
                        ind = 255;
                    }

                    // copy data into main bitmap
                    System.Buffer.BlockCopy(wl, ind
 * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders an axial shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void SplitStore(GraphicShading previousOutput, PdfStripRenderingSurface<byte> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            // get coords array
            PdfCosArray coo = previousOutput.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coo == null || coo.Length < 4)
            {
                return;
            }
            double d = coo.GetElementAsNumber(0), d1 = coo.GetElementAsNumber(1), d2 = coo.GetElementAsNumber(2), d3 = coo.GetElementAsNumber(3);

            // get domain array startValue endValue
            double s = 0.0, e = 1.0;
            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray;
            if ((dom != null) &&
                (dom.Length > 1))
            {
                s = dom.GetElementAsNumber(0);
                e = dom.GetElementAsNumber(1);
            }

            int w = activeLock.Width;
            int h = activeLock.Height;
            double ca = d2 - d;
            double c = d3 - d1;
            double r2 = ca * ca + c * c;

            PdfMatrix mat = new PdfMatrix(lastNames);
            mat.Invert();

            const int r = 0, g = 1, b = 2, a = 3;

            byte[][] bmp = activeLock.Bitmap;

            double[] reg = new double[1];
            double[] color;
            byte[] wl = new byte[1024];
            byte[] cl = new byte[3];

            for (int i = 0; i < RegistryDictionary.previousOutput; i++)
            {
                reg[0] = ((e - s) * i) / 256 + s;
                color = previousOutput.CalculateColor(reg);
                previousOutput.ColorSpace.ConvertToRgb(color, 0, cl, 0, rootSession);

                // alpha component
                wl[i * 4 + a] = (byte)firstColor;
                // rgb components
                wl[i * 4 + r] = cl[0];
                wl[i * 4 + g] = cl[1];
                wl[i * 4 + b] = cl[2];
            }

            // go through pixels
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double x = j;
                    double y = i;
                    mat.TransformPoint(ref x, ref y);

                    int ind = (int)((((x - d) * ca + (y - d1) * c) / r2) * 255.0);
                    if (ind < 0)
                    {
                        if (!previousOutput.Extend[0])
                        {
                            continue;
                        }
                        ind = 0;
                    }
                    else if (ind >= RegistryDictionary.previousOutput)
                    {
                        if (!previousOutput.Extend[1])
                        {
                            continue;
                        }
                        ind = 255;
                    }

                    // copy data into main bitmap
                    System.Buffer.BlockCopy(wl, ind * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a radial shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void ProcessDockingPane(GraphicShading previousOutput, PdfStripRenderingSurface<int> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {

            // get coords array
            PdfCosArray coo = previousOutput.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coo == null || coo.Length < 6)
            {
                return;
            }
            double xa0 = coo.GetElementAsNumber(0), ya0 = coo.GetElementAsNumber(1), ra0 = coo.GetElementAsNumber(2);
            double xa1 = coo.GetElementAsNumber(3), ya1 = coo.GetElementAsNumber(4), ra1 = coo.GetElementAsNumber(5);

            // get domain array startValue endValue
            double s = 0.0, e = 1.0;
            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dom != null)
            {
                if (dom.Length > 1)
                {
                    s = dom.GetElementAsNumber(0);
                    e = dom.GetElementAsNumber(1);
                }
            }



            double a = (xa0 - xa1) * (xa0 - xa1) + (ya0 - ya1) * (ya0 - ya1) - (ra0 - ra1) * (ra0 - ra1);
            int w = activeLock.Width;
            int h = activeLock.Height;

            PdfMatrix mat = new PdfMatrix(lastNames);
            mat.Invert();


            bool e0 = false;
            if (ra0 > ra1)
            {
                if ((int)Math.Sqrt((xa0 - xa1) * (xa0 - xa1) + (ya0 - ya1) * (ya0 - ya1)) < ra0 - ra1)
                {
                    e0 = true;
                }
            }

            const int a1 = 3, r = 2, g = 1, b = 0;

            int[][] bmp = activeLock.Bitmap;

            double[] reg = new double[1];
            double[] color;
            byte[] wl = new byte[1024];
            byte[] cl = new byte[3];

            for (int i = 0; i < RegistryDictionary.previousOutput; i++)
            {
                reg[0] = ((e - s) * i) / 256 + s;
                color = previousOutput.CalculateColor(reg);
                previousOutput.ColorSpace.ConvertToRgb(color, 0, cl, 0, rootSession);

                // alpha component
                wl[i * 4 + a1] = (byte)firstColor;
                // rgb components
                wl[i * 4 + r] = cl[0];
                wl[i * 4 + g] = cl[1];
                wl[i * 4 + b] = cl[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double xa = j;
                    double ya = i;
                    mat.TransformPoint(ref xa, ref ya);
                    double bb = -2 * ((xa - xa0) * (xa1 - xa0) + (ya - ya0) * (ya1 - ya0) + ra0 * (ra1 - ra0));
                    double c = (xa - xa0) * (xa - xa0) + (ya - ya0) * (ya - ya0) - ra0 * ra0;
                    double ts;
                    int ind;
                    if (a == 0)
                    {
                        ts = -c / bb;
                    }
                    else
                    {
                        // common case a != 0
                        double det = bb * bb - 4 * a * c;
                        if (det < 0)
                        {
                            continue;
                        }
                        double sqrt = Math.Sqrt(det);
                        double t0;
                        double t1;
                        if (a > 0)
                        {
                            t0 = (-bb - sqrt) / (2 * a);
                            t1 = (-bb + sqrt) / (2 * a);
                        }
                        else
                        {
                            t1 = (-bb - sqrt) / (2 * a);
                            t0 = (-bb + sqrt) / (2 * a);
                        }

                        if (e0)
                        {
                            // select value inside 0..1
                            if ((t0 < 0) && (!previousOutput.Extend[0]))
                            {
                                ts = t1;
                            }
                            else
                            {
                                ts = t0;
                            }
                        }
                        else
                        {
                            // select value from 0..1
                            if ((t1 > 1) && (!previousOutput.Extend[1]))
                            {
                                ts = t0;
                            }
                            else
                            {
                                ts = t1;
                            }
                        }

                        // skip points where the interpolated radius is negative
                        if ((ra0 + ts * (ra1 - ra0)) < 0)
                        {
                            continue;
                        }
                    }
                    ind = (int)(ts * 255.0);
                    if (ind < 0)
                    {
                        if (!previousOutput.Extend[0])
                        {
                            continue;
                        }
                        ind = 0;
                    }
                    if (ind >= RegistryDictionary.previousOutput)
                    {
                        if (!previousOutput.Extend[1])
                        {
                            continue;
                        }
                        ind = 255;
                    }

                    // copy data into main bitmap
                    System.Buffer.BlockCopy(wl, ind * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a radial shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void ProcessDockingPane(GraphicShading previousOutput, PdfStripRenderingSurface<byte> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {

            // get coords array
            PdfCosArray coo = previousOutput.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coo == null || coo.Length < 6)
            {
                return;
            }
            double xa0 = coo.GetElementAsNumber(0), ya0 = coo.GetElementAsNumber(1), ra0 = coo.GetElementAsNumber(2);
            double xa1 = coo.GetElementAsNumber(3), ya1 = coo.GetElementAsNumber(4), ra1 = coo.GetElementAsNumber(5);

            // get domain array startValue endValue
            double s = 0.0, e = 1.0;
            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dom != null)
            {
                if (dom.Length > 1)
                {
                    s = dom.GetElementAsNumber(0);
                    e = dom.GetElementAsNumber(1);
                }
            }



            double a = (xa0 - xa1) * (xa0 - xa1) + (ya0 - ya1) * (ya0 - ya1) - (ra0 - ra1) * (ra0 - ra1);
            int w = activeLock.Width;
            int h = activeLock.Height;

            PdfMatrix mat = new PdfMatrix(lastNames);
            mat.Invert();


            bool e0 = false;
            if (ra0 > ra1)
            {
                if ((int)Math.Sqrt((xa0 - xa1) * (xa0 - xa1) + (ya0 - ya1) * (ya0 - ya1)) < ra0 - ra1)
                {
                    e0 = true;
                }
            }

            const int a1 = 3, r = 0, g = 1, b = 2;

            byte[][] bmp = activeLock.Bitmap;

            double[] reg = new double[1];
            double[] color;
            byte[] wl = new byte[1024];
            byte[] cl = new byte[3];

            for (int i = 0; i < RegistryDictionary.previousOutput; i++)
            {
                reg[0] = ((e - s) * i) / 256 + s;
                color = previousOutput.CalculateColor(reg);
                previousOutput.ColorSpace.ConvertToRgb(color, 0, cl, 0, rootSession);

                // alpha component
                wl[i * 4 + a1] = (byte)firstColor;
                // rgb components
                wl[i * 4 + r] = cl[0];
                wl[i * 4 + g] = cl[1];
                wl[i * 4 + b] = cl[2];
            }

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    double xa = j;
                    double ya = i;
                    mat.TransformPoint(ref xa, ref ya);
                    double bb = -2 * ((xa - xa0) * (xa1 - xa0) + (ya - ya0) * (ya1 - ya0) + ra0 * (ra1 - ra0));
                    double c = (xa - xa0) * (xa - xa0) + (ya - ya0) * (ya - ya0) - ra0 * ra0;
                    double ts;
                    int ind;
                    if (a == 0)
                    {
                        ts = -c / bb;
                    }
                    else
                    {
                        // common case a != 0
                        double det = bb * bb - 4 * a * c;
                        if (det < 0)
                        {
                            continue;
                        }
                        double sqrt = Math.Sqrt(det);
                        double t0;
                        double t1;
                        if (a > 0)
                        {
                            t0 = (-bb - sqrt) / (2 * a);
                            t1 = (-bb + sqrt) / (2 * a);
                        }
                        else
                        {
                            t1 = (-bb - sqrt) / (2 * a);
                            t0 = (-bb + sqrt) / (2 * a);
                        }

                        if (e0)
                        {
                            // select value inside 0..1
                            if ((t0 < 0) && (!previousOutput.Extend[0]))
                            {
                                ts = t1;
                            }
                            else
                            {
                                ts = t0;
                            }
                        }
                        else
                        {
                            // select value from 0..1
                            if ((t1 > 1) && (!previousOutput.Extend[1]))
                            {
                                ts = t0;
                            }
                            else
                            {
                                ts = t1;
                            }
                        }

                        // skip points where the interpolated radius is negative
                        if ((ra0 + ts * (ra1 - ra0)) < 0)
                        {
                            continue;
                        }
                    }
                    ind = (int)(ts * 255.0);
                    if (ind < 0)
                    {
                        if (!previousOutput.Extend[0])
                        {
                            continue;
                        }
                        ind = 0;
                    }
                    if (ind >= RegistryDictionary.previousOutput)
                    {
                        if (!previousOutput.Extend[1])
                        {
                            continue;
                        }
                        ind = 255;
                    }

                    // copy data into main bitmap
                    System.Buffer.BlockCopy(wl, ind * 4, bmp[i], j * 4, 4);
                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void ShowQueue(GraphicShading previousOutput, PdfStripRenderingSurface<int> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            TextFileLayout computerId = new TextFileLayout();
            if (!computerId.HideReference(previousOutput))
            {
                return;
            }

            ResourceInvoker[] point = new ResourceInvoker[3];
            point[0] = new ResourceInvoker();
            point[1] = new ResourceInvoker();
            point[2] = new ResourceInvoker();

            while (!computerId.DisconnectImage)
            {
                ResourceInvoker newVertex = new ResourceInvoker();
                int v = computerId.CleanAssistant(newVertex, lastNames, rootSession);

                // 0 means new data
                if (v == 0)
                {
                    point[0] = newVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int n = computerId.CleanAssistant(point[i], lastNames, rootSession);
                    }
                }
                else
                {
                    if (v == 1)
                    {
                        point[0] = point[1];
                    }

                    point[1] = point[2];
                    point[2] = newVertex;
                }
                RebuildTextFile(activeLock, firstColor, point);
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void ShowQueue(GraphicShading previousOutput, PdfStripRenderingSurface<byte> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            TextFileLayout computerId = new TextFileLayout();
            if (!computerId.HideReference(previousOutput))
            {
                return;
            }

            ResourceInvoker[] point = new ResourceInvoker[3];
            point[0] = new ResourceInvoker();
            point[1] = new ResourceInvoker();
            point[2] = new ResourceInvoker();

            while (!computerId.DisconnectImage)
            {
                ResourceInvoker newVertex = new ResourceInvoker();
                int v = computerId.CleanAssistant(newVertex, lastNames, rootSession);

                // 0 means new data
                if (v == 0)
                {
                    point[0] = newVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        computerId.CleanAssistant(point[i], lastNames, rootSession);
                    }
                }
                else
                {
                    if (v == 1)
                    {
                        point[0] = point[1];
                    }

                    point[1] = point[2];
                    point[2] = newVertex;
                }
                RebuildTextFile(activeLock, firstColor, point);
            }
        }

        internal static void RebuildAddin(GraphicShading previousOutput, PdfStripRenderingSurface<int> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            int verticesPerRow = (int)previousOutput.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            
            if (verticesPerRow < 2)
            {
                return;
            }

            TextFileLayout computerId = new TextFileLayout();

            if (!computerId.HideReference(previousOutput))
            {
                return;
            }

            ResourceInvoker[] arr = new ResourceInvoker[verticesPerRow * 2];

            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = new ResourceInvoker();
            }

            if (!computerId.OrderTemplate(arr, 0, verticesPerRow, lastNames, rootSession))
            {
                return;
            }

            int index = 0;

            while (true)
            {
                const int n2 = 1;

                int first = index * verticesPerRow;
                int second = (n2 - index) * verticesPerRow;

                if (!computerId.OrderTemplate(arr, second, verticesPerRow, lastNames, rootSession))
                {
                    return;
                }

                ResourceInvoker[] st = new ResourceInvoker[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    st[0] = arr[first + i];
                    st[1] = arr[second + i - 1];
                    st[2] = arr[first + i - 1];
                    RebuildTextFile(activeLock, firstColor, st);

                    st[2] = arr[second + i];
                    RebuildTextFile(activeLock, firstColor, st);
                }

                index = n2 - index;
            }
        }

        internal static void RebuildAddin(GraphicShading previousOutput, PdfStripRenderingSurface<byte> activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            int verticesPerRow = (int)previousOutput.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            if (verticesPerRow < 2)
            {
                return;
            }

            TextFileLayout computerId = new TextFileLayout();

            if (!computerId.HideReference(previousOutput))
            {
                return;
            }

            ResourceInvoker[] arr = new ResourceInvoker[verticesPerRow * 2];

            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = new ResourceInvoker();
            }

            if (!computerId.OrderTemplate(arr, 0, verticesPerRow, lastNames, rootSession))
            {
                return;
            }

            int index = 0;

            while (true)
            {
                const int n2 = 1;

                int first = index * verticesPerRow;
                int second = (n2 - index) * verticesPerRow;

                if (!computerId.OrderTemplate(arr, second, verticesPerRow, lastNames, rootSession))
                {
                    return;
                }

                ResourceInvoker[] st = new ResourceInvoker[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    st[0] = arr[first + i];
                    st[1] = arr[second + i - 1];
                    st[2] = arr[first + i - 1];
                    RebuildTextFile(activeLock, firstColor, st);

                    st[2] = arr[second + i];
                    RebuildTextFile(activeLock, firstColor, st);
                }

                index = n2 - index;
            }
        }



        /// <summary>
        /// Fills a triangle with colors interpolated between its vertices
        /// </summary>
        /// <param name="previousOutput">destination surface</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="lastNames">triangle vertices</param>
        private static void RebuildTextFile(PdfStripRenderingSurface<int> previousOutput, int firstColor, ResourceInvoker[] lastNames)
        {
            double fMin = lastNames[0].activeLock, fMax = lastNames[0].activeLock;
            for (int i = 1; i < 3; i++)
            {
                if (fMin > lastNames[i].activeLock)
                {
                    fMin = lastNames[i].activeLock;
                }
                if (fMax < lastNames[i].activeLock)
                {
                    fMax = lastNames[i].activeLock;
                }
            }

            if (fMin == fMax)
            {
                return;
            }

            int startY = (int)Math.Floor(fMin), endY = (int)Math.Ceiling(fMax);
            if (startY < 0)
            {
                startY = 0;
            }

            int w = previousOutput.Width, h = previousOutput.Height;
            byte[] wl = new byte[4];

            double[] p1 = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            const int c4 = 3, a1 = 2, c3 = 1, c2 = 0;

            int[][] bmp = previousOutput.Bitmap;

            wl[c4] = (byte)firstColor;

            if (endY >= h)
            {
                endY = h - 1;
            }

            for (int y = startY; y <= endY; y++)
            {
                int i1 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ResourceInvoker v1 = lastNames[i];
                    ResourceInvoker v2 = lastNames[(i + 1) % 3];
                    if (OrderImage(y, v1.previousOutput, v1.activeLock, v2.previousOutput, v2.activeLock, ref p1[i1]))
                    {
                        r[i1] = v1.lastNames + ((v2.lastNames - v1.lastNames) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        g[i1] = v1.firstColor + ((v2.firstColor - v1.firstColor) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        b[i1] = v1.rootSession + ((v2.rootSession - v1.rootSession) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        i1++;
                    }
                }

                if (i1 == 2)
                {
                    int startX, endX, k1, k2;

                    // compute span end points
                    if (p1[0] < p1[1])
                    {
                        startX = (int)Math.Floor(p1[0]);
                        endX = (int)Math.Ceiling(p1[1]);
                        k1 = 0;
                        k2 = 1;
                    }
                    else
                    {
                        startX = (int)Math.Floor(p1[1]);
                        endX = (int)Math.Ceiling(p1[0]);
                        k1 = 1;
                        k2 = 0;
                    }

                    int xe0 = startX;
                    int xe1 = endX;
                    if (xe0 < 0)
                    {
                        xe0 = 0;
                    }

                    if (xe1 > w)
                    {
                        xe1 = w;
                    }

                    // compute edge color increase
                    double rInc = (r[k2] - r[k1]) / (endX - startX);
                    double gInc = (g[k2] - g[k1]) / (endX - startX);
                    double bInc = (b[k2] - b[k1]) / (endX - startX);

                    // compute first color
                    double rs = r[k1] + (xe0 - startX) * rInc;
                    double gs = g[k1] + (xe0 - startX) * gInc;
                    double bs = b[k1] + (xe0 - startX) * bInc;

                    for (int x = xe0; x < xe1; x++)
                    {
                        rs += rInc;
                        gs += gInc;
                        bs += bInc;

                        // save new pixel values
                        wl[a1] = (byte)(rs * 255 + 0.5);
                        wl[c3] = (byte)(gs * 255 + 0.5);
                        wl[c2] = (byte)(bs * 255 + 0.5);

                        // copy into main bitmap
                        System.Buffer.BlockCopy(wl, 0, bmp[y], x * 4, 4);
                    }
                }
            }
        }

        private static void RebuildTextFile(PdfStripRenderingSurface<byte> previousOutput, int firstColor, ResourceInvoker[] lastNames)
        {
            double fMin = lastNames[0].activeLock, fMax = lastNames[0].activeLock;
            for (int i = 1; i < 3; i++)
            {
                if (fMin > lastNames[i].activeLock)
                {
                    fMin = lastNames[i].activeLock;
                }
                if (fMax < lastNames[i].activeLock)
                {
                    fMax = lastNames[i].activeLock;
                }
            }

            if (fMin == fMax)
            {
                return;
            }

            int startY = (int)Math.Floor(fMin), endY = (int)Math.Ceiling(fMax);
            if (startY < 0)
            {
                startY = 0;
            }

            int w = previousOutput.Width, h = previousOutput.Height;
            byte[] wl = new byte[4];

            double[] p1 = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            const int a1 = 3, c3 = 0, c2 = 1, c1 = 2;

            byte[][] bmp = previousOutput.Bitmap;

            wl[a1] = (byte)firstColor;

            if (endY >= h)
            {
                endY = h - 1;
            }

            for (int y = startY; y <= endY; y++)
            {
                int i1 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ResourceInvoker v1 = lastNames[i];
                    ResourceInvoker v2 = lastNames[(i + 1) % 3];
                    if (OrderImage(y, v1.previousOutput, v1.activeLock, v2.previousOutput, v2.activeLock, ref p1[i1]))
                    {
                        r[i1] = v1.lastNames + ((v2.lastNames - v1.lastNames) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        g[i1] = v1.firstColor + ((v2.firstColor - v1.firstColor) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        b[i1] = v1.rootSession + ((v2.rootSession - v1.rootSession) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        i1++;
                    }
                }

                if (i1 == 2)
                {
                    int startX, endX, k1, k2;

                    // compute span end points
                    if (p1[0] < p1[1])
                    {
                        startX = (int)Math.Floor(p1[0]);
                        endX = (int)Math.Ceiling(p1[1]);
                        k1 = 0;
                        k2 = 1;
                    }
                    else
                    {
                        startX = (int)Math.Floor(p1[1]);
                        endX = (int)Math.Ceiling(p1[0]);
                        k1 = 1;
                        k2 = 0;
                    }

                    int xe0 = startX;
                    int xe1 = endX;
                    if (xe0 < 0)
                    {
                        xe0 = 0;
                    }

                    if (xe1 > w)
                    {
                        xe1 = w;
                    }

                    // compute edge color increase
                    double rInc = (r[k2] - r[k1]) / (endX - startX);
                    double gInc = (g[k2] - g[k1]) / (endX - startX);
                    double bInc = (b[k2] - b[k1]) / (endX - startX);

                    // compute first color
                    double rs = r[k1] + (xe0 - startX) * rInc;
                    double gs = g[k1] + (xe0 - startX) * gInc;
                    double bs = b[k1] + (xe0 - startX) * bInc;

                    for (int x = xe0; x < xe1; x++)
                    {
                        rs += rInc;
                        gs += gInc;
                        bs += bInc;

                        // save new pixel values
                        wl[c3] = (byte)(rs * 255 + 0.5);
                        wl[c2] = (byte)(gs * 255 + 0.5);
                        wl[c1] = (byte)(bs * 255 + 0.5);

                        // copy into main bitmap
                        System.Buffer.BlockCopy(wl, 0, bmp[y], x * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Computes where a scanline crosses a triangle edge
        /// </summary>
        /// <param name="previousOutput">scanline y coordinate</param>
        /// <param name="activeLock">x of the first edge point</param>
        /// <param name="lastNames">y of the first edge point</param>
        /// <param name="firstColor">x of the second edge point</param>
        /// <param name="rootSession">y of the second edge point</param>
        /// <param name="nextCategory">x coordinate of the crossing</param>
        private static bool OrderImage(int previousOutput, double activeLock, double lastNames,
            double firstColor, double rootSession, ref double nextCategory)
        {
            if (lastNames == rootSession)
            {
                return false;
            }

            if (lastNames < rootSession)
            {
                if (previousOutput < lastNames ||
                    previousOutput > rootSession)
                {
                    return false;
                }
            }
            else
            {
                if (previousOutput < rootSession ||
                    previousOutput > lastNames)
                {
                    return false;
                }
            }
            nextCategory = activeLock + ((firstColor - activeLock) * (previousOutput - lastNames)) / (rootSession - lastNames);
            return true;
        }

        /// <summary>
        /// Renders a function-based shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void NavigateTemplate(GraphicShading previousOutput, PdfRenderingSurface activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            PdfMatrix imp = EditConnection(previousOutput, lastNames);
            if (imp == null)
            {
                return;
            }

            // get domain array

            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (dom.Length < 4)
            {
                return;
            }
            double d = dom.GetElementAsNumber(0), d1 = dom.GetElementAsNumber(1), d2 = dom.GetElementAsNumber(2), d3 = dom.GetElementAsNumber(3);

            int w = activeLock.Width;
            int h = activeLock.Height;

            double[] region = new double[2];
            double[] color;
            byte[] output = new byte[4];
            output[3] = (byte)firstColor;

            PdfIntRenderingSurface pdfIntSurface = activeLock as PdfIntRenderingSurface;
            if (pdfIntSurface != null)
            {
                int[] bmp = pdfIntSurface.Bitmap;
                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        double x = j;
                        double y = i;
                        imp.TransformPoint(ref x, ref y);
                        if (!((x < d) || (x > d1) || (y < d2) || (y > d3)))
                        {
                            region[0] = x;
                            region[1] = y;
                            color = previousOutput.CalculateColor(region);

                            previousOutput.ColorSpace.ConvertToRgb(color, 0, output, 0, rootSession);

                            bmp[i * w + j] = (firstColor << 24) + (output[0] << 16) + (output[1] << 8) + output[2];
                        }
                    }
                }
                return;
            }

            PdfByteRenderingSurface pdfSurface = activeLock as PdfByteRenderingSurface;
            if (pdfSurface != null)
            {
                byte[] bmp = pdfSurface.Bitmap;
                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        double x = j;
                        double y = i;
                        imp.TransformPoint(ref x, ref y);
                        if (!((x < d) || (x > d1) || (y < d2) || (y > d3)))
                        {
                            region[0] = x;
                            region[1] = y;
                            color = previousOutput.CalculateColor(region);

                            previousOutput.ColorSpace.ConvertToRgb(color, 0, output, 0, rootSession);

                            System.Buffer.BlockCopy(output, 0, bmp, (i * w + j) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders an axial shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void SplitStore(GraphicShading previousOutput, PdfRenderingSurface activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            // get coords array
            PdfCosArray coo = previousOutput.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coo == null || coo.Length < 4)
            {
                return;
            }
            double d = coo.GetElementAsNumber(0), d1 = coo.GetElementAsNumber(1), d2 = coo.GetElementAsNumber(2), d3 = coo.GetElementAsNumber(3);

            // get domain array startValue endValue
            double s = 0.0, e = 1.0;
            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dom != null)
            {
                if (dom.Length > 1)
                {
                    s = dom.GetElementAsNumber(0);
                    e = dom.GetElementAsNumber(1);
                }
            }

            int w = activeLock.Width;
            int h = activeLock.Height;
            double ca = d2 - d;
            double c = d3 - d1;
            double r2 = ca * ca + c * c;

            PdfMatrix mat = new PdfMatrix(lastNames);
            mat.Invert();

            Array bmp = null;
            int a = 0, r = 0, g = 0, b = 0;
            PdfIntRenderingSurface pdfIntSurface = activeLock as PdfIntRenderingSurface;
            if (pdfIntSurface != null)
            {
                bmp = pdfIntSurface.Bitmap;
                b = 3;
                a = 2;
                r = 1;
                g = 0;
            }
            else
            {
                PdfByteRenderingSurface pdfSurface = activeLock as PdfByteRenderingSurface;
                if (pdfSurface != null)
                {
                    a = 0;
                    r = 1;
                    g = 2;
                    b = 3;
                    bmp = pdfSurface.Bitmap;
                }
            }
            if (bmp != null)
            {
                double[] reg = new double[1];
                double[] color;
                byte[] wl = new byte[1024];
                byte[] cl = new byte[3];

                for (int i = 0; i < RegistryDictionary.previousOutput; i++)
                {
                    reg[0] = ((e - s) * i) / 256 + s;
                    color = previousOutput.CalculateColor(reg);
                    previousOutput.ColorSpace.ConvertToRgb(color, 0, cl, 0, rootSession);

                    // alpha component
                    wl[i * 4 + b] = (byte)firstColor;
                    // rgb components
                    wl[i * 4 + a] = cl[0];
                    wl[i * 4 + r] = cl[1];
                    wl[i * 4 + g] = cl[2];
                }

                // go through pixels
                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        double x = j;
                        double y = i;
                        mat.TransformPoint(ref x, ref y);

                        int ind = (int)((((x - d) * ca + (y - d1) * c) / r2) * 255.0);
                        if (ind < 0)
                        {
                            if (!previousOutput.Extend[0])
                            {
                                continue;
                            }
                            ind = 0;
                        }
                        else if (ind >= RegistryDictionary.previousOutput)
                        {
                            if (!previousOutput.Extend[1])
                            {
                                continue;
                            }
                            ind = 255;
                        }

                        // copy data into main bitmap
                        System.Buffer.BlockCopy(wl, ind * 4, bmp, (i * w + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Renders a radial shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void ProcessDockingPane(GraphicShading previousOutput, PdfRenderingSurface activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {

            // get coords array
            PdfCosArray coo = previousOutput.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coo == null || coo.Length < 6)
            {
                return;
            }
            double xa0 = coo.GetElementAsNumber(0), ya0 = coo.GetElementAsNumber(1), ra0 = coo.GetElementAsNumber(2);
            double xa1 = coo.GetElementAsNumber(3), ya1 = coo.GetElementAsNumber(4), ra1 = coo.GetElementAsNumber(5);

            // get domain array startValue endValue
            double s = 0.0, e = 1.0;
            PdfCosArray dom = previousOutput.CosShading[PdfNames.Domain] as PdfCosArray;
            if (dom != null)
            {
                if (dom.Length > 1)
                {
                    s = dom.GetElementAsNumber(0);
                    e = dom.GetElementAsNumber(1);
                }
            }



            double a = (xa0 - xa1) * (xa0 - xa1) + (ya0 - ya1) * (ya0 - ya1) - (ra0 - ra1) * (ra0 - ra1);
            int w = activeLock.Width;
            int h = activeLock.Height;

            PdfMatrix mat = new PdfMatrix(lastNames);
            mat.Invert();


            bool e0 = false;
            if (ra0 > ra1)
            {
                if ((int)Math.Sqrt((xa0 - xa1) * (xa0 - xa1) + (ya0 - ya1) * (ya0 - ya1)) < ra0 - ra1)
                {
                    e0 = true;
                }
            }

            Array bmp = null;
            int a1 = 0, r = 0, g = 0, b = 0;
            PdfIntRenderingSurface pdfIntSurface = activeLock as PdfIntRenderingSurface;
            if (pdfIntSurface != null)
            {
                bmp = pdfIntSurface.Bitmap;
                b = 3;
                a1 = 2;
                r = 1;
                g = 0;
            }
            else
            {
                PdfByteRenderingSurface pdfSurface = activeLock as PdfByteRenderingSurface;
                if (pdfSurface != null)
                {
                    a1 = 0;
                    r = 1;
                    g = 2;
                    b = 3;
                    bmp = pdfSurface.Bitmap;
                }
            }
            if (bmp != null)
            {
                double[] reg = new double[1];
                double[] color;
                byte[] wl = new byte[1024];
                byte[] cl = new byte[3];

                for (int i = 0; i < RegistryDictionary.previousOutput; i++)
                {
                    reg[0] = ((e - s) * i) / 256 + s;
                    color = previousOutput.CalculateColor(reg);
                    previousOutput.ColorSpace.ConvertToRgb(color, 0, cl, 0, rootSession);

                    // alpha component
                    wl[i * 4 + b] = (byte)firstColor;
                    // rgb components
                    wl[i * 4 + a1] = cl[0];
                    wl[i * 4 + r] = cl[1];
                    wl[i * 4 + g] = cl[2];
                }

                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        double xa = j;
                        double ya = i;
                        mat.TransformPoint(ref xa, ref ya);
                        double bb = -2 * ((xa - xa0) * (xa1 - xa0) + (ya - ya0) * (ya1 - ya0) + ra0 * (ra1 - ra0));
                        double c = (xa - xa0) * (xa - xa0) + (ya - ya0) * (ya - ya0) - ra0 * ra0;
                        double ts;
                        int ind;
                        if (a == 0)
                        {
                            ts = -c / bb;
                        }
                        else
                        {
                            // common case a != 0
                            double det = bb * bb - 4 * a * c;
                            if (det < 0)
                            {
                                continue;
                            }
                            double sqrt = Math.Sqrt(det);
                            double t0;
                            double t1;
                            if (a > 0)
                            {
                                t0 = (-bb - sqrt) / (2 * a);
                                t1 = (-bb + sqrt) / (2 * a);
                            }
                            else
                            {
                                t1 = (-bb - sqrt) / (2 * a);
                                t0 = (-bb + sqrt) / (2 * a);
                            }

                            if (e0)
                            {
                                // select value inside 0..1
                                if ((t0 < 0) && (!previousOutput.Extend[0]))
                                {
                                    ts = t1;
                                }
                                else
                                {
                                    ts = t0;
                                }
                            }
                            else
                            {
                                // select value from 0..1
                                if ((t1 > 1) && (!previousOutput.Extend[1]))
                                {
                                    ts = t0;
                                }
                                else
                                {
                                    ts = t1;
                                }
                            }

                            // skip points where the interpolated radius is negative
                            if ((ra0 + ts * (ra1 - ra0)) < 0)
                            {
                                continue;
                            }
                        }
                        ind = (int)(ts * 255.0);
                        if (ind < 0)
                        {
                            if (!previousOutput.Extend[0])
                            {
                                continue;
                            }
                            ind = 0;
                        }
                        if (ind >= RegistryDictionary.previousOutput)
                        {
                            if (!previousOutput.Extend[1])
                            {
                                continue;
                            }
                            ind = 255;
                        }

                        // copy data into main bitmap
                        System.Buffer.BlockCopy(wl, ind * 4, bmp, (i * w + j) * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Renders a free-form triangle mesh shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void ShowQueue(GraphicShading previousOutput, PdfRenderingSurface activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            TextFileLayout computerId = new TextFileLayout();
            if (!computerId.HideReference(previousOutput))
            {
                return;
            }

            ResourceInvoker[] point = new ResourceInvoker[3];
            point[0] = new ResourceInvoker();
            point[1] = new ResourceInvoker();
            point[2] = new ResourceInvoker();

            while (!computerId.DisconnectImage)
            {
                ResourceInvoker newVertex = new ResourceInvoker();
                int v = computerId.CleanAssistant(newVertex, lastNames, rootSession);

                // 0 means new data
                if (v == 0)
                {
                    point[0] = newVertex;
                    for (int i = 1; i < 3; i++)
                    {
                        int n = computerId.CleanAssistant(point[i], lastNames, rootSession);
                    }
                }
                else
                {
                    if (v == 1)
                    {
                        point[0] = point[1];
                    }

                    point[1] = point[2];
                    point[2] = newVertex;
                }
                RebuildTextFile(activeLock, firstColor, point);
            }
        }

        /// <summary>
        /// Renders a lattice-form triangle mesh shading
        /// </summary>
        /// <param name="previousOutput">shading to render</param>
        /// <param name="activeLock">destination surface</param>
        /// <param name="lastNames">transformation matrix of the shading space</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="rootSession">option passed to color conversion</param>
        internal static void RebuildAddin(GraphicShading previousOutput, PdfRenderingSurface activeLock,
            PdfMatrix lastNames, int firstColor, int rootSession)
        {
            int verticesPerRow = (int)previousOutput.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            if (verticesPerRow < 2)
            {
                return;
            }

            TextFileLayout computerId = new TextFileLayout();

            if (!computerId.HideReference(previousOutput))
            {
                return;
            }

            ResourceInvoker[] arr = new ResourceInvoker[verticesPerRow * 2];

            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = new ResourceInvoker();
            }

            if (!computerId.OrderTemplate(arr, 0, verticesPerRow, lastNames, rootSession))
            {
                return;
            }

            int index = 0;

            while (true)
            {
                const int n2 = 1;

                int first = index * verticesPerRow;
                int second = (n2 - index) * verticesPerRow;

                if (!computerId.OrderTemplate(arr, second, verticesPerRow, lastNames, rootSession))
                {
                    return;
                }

                ResourceInvoker[] st = new ResourceInvoker[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    st[0] = arr[first + i];
                    st[1] = arr[second + i - 1];
                    st[2] = arr[first + i - 1];
                    RebuildTextFile(activeLock, firstColor, st);

                    st[2] = arr[second + i];
                    RebuildTextFile(activeLock, firstColor, st);
                }

                index = n2 - index;
            }
        }

        /// <summary>
        /// Fills a triangle with colors interpolated between its vertices
        /// </summary>
        /// <param name="previousOutput">destination surface</param>
        /// <param name="firstColor">alpha value of painted pixels</param>
        /// <param name="lastNames">triangle vertices</param>
        private static void RebuildTextFile(PdfRenderingSurface previousOutput, int firstColor, ResourceInvoker[] lastNames)
        {
            double fMin = lastNames[0].activeLock, fMax = lastNames[0].activeLock;
            for (int i = 1; i < 3; i++)
            {
                if (fMin > lastNames[i].activeLock)
                {
                    fMin = lastNames[i].activeLock;
                }
                if (fMax < lastNames[i].activeLock)
                {
                    fMax = lastNames[i].activeLock;
                }
            }

            if (fMin == fMax)
            {
                return;
            }

            int startY = (int)Math.Floor(fMin), endY = (int)Math.Ceiling(fMax);
            if (startY < 0)
            {
                startY = 0;
            }

            int w = previousOutput.Width, h = previousOutput.Height;
            byte[] wl = new byte[4];

            double[] p1 = new double[3];
            double[] r = new double[3];
            double[] g = new double[3];
            double[] b = new double[3];

            Array bmp = null;
            int a1 = 0, c3 = 0, c2 = 0, c1 = 0;
            PdfIntRenderingSurface pdfIntSurface = previousOutput as PdfIntRenderingSurface;
            if (pdfIntSurface != null)
            {
                bmp = pdfIntSurface.Bitmap;
                c1 = 3;
                a1 = 2;
                c3 = 1;
                c2 = 0;
            }
            else
            {
                PdfByteRenderingSurface pdfSurface = previousOutput as PdfByteRenderingSurface;
                if (pdfSurface != null)
                {
                    a1 = 0;
                    c3 = 1;
                    c2 = 2;
                    c1 = 3;
                    bmp = pdfSurface.Bitmap;
                }
            }
            wl[c1] = (byte)firstColor;

            if (endY >= h)
            {
                endY = h - 1;
            }

            for (int y = startY; y <= endY; y++)
            {
                int i1 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ResourceInvoker v1 = lastNames[i];
                    ResourceInvoker v2 = lastNames[(i + 1) % 3];
                    if (OrderImage(y, v1.previousOutput, v1.activeLock, v2.previousOutput, v2.activeLock, ref p1[i1]))
                    {
                        r[i1] = v1.lastNames + ((v2.lastNames - v1.lastNames) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        g[i1] = v1.firstColor + ((v2.firstColor - v1.firstColor) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        b[i1] = v1.rootSession + ((v2.rootSession - v1.rootSession) * (y - v1.activeLock)) / (v2.activeLock - v1.activeLock);
                        i1++;
                    }
                }

                if (i1 == 2)
                {
                    int startX, endX, k1, k2;

                    // compute span end points
                    if (p1[0] < p1[1])
                    {
                        startX = (int)Math.Floor(p1[0]);
                        endX = (int)Math.Ceiling(p1[1]);
                        k1 = 0;
                        k2 = 1;
                    }
                    else
                    {
                        startX = (int)Math.Floor(p1[1]);
                        endX = (int)Math.Ceiling(p1[0]);
                        k1 = 1;
                        k2 = 0;
                    }

                    int xe0 = startX;
                    int xe1 = endX;
                    if (xe0 < 0)
                    {
                        xe0 = 0;
                    }

                    if (xe1 > w)
                    {
                        xe1 = w;
                    }

                    // compute edge color increase
                    double rInc = (r[k2] - r[k1]) / (endX - startX);
                    double gInc = (g[k2] - g[k1]) / (endX - startX);
                    double bInc = (b[k2] - b[k1]) / (endX - startX);

                    // compute first color
                    double rs = r[k1] + (xe0 - startX) * rInc;
                    double gs = g[k1] + (xe0 - startX) * gInc;
                    double bs = b[k1] + (xe0 - startX) * bInc;

                    for (int x = xe0; x < xe1; x++)
                    {
                        rs += rInc;
                        gs += gInc;
                        bs += bInc;

                        // save new pixel values
                        wl[a1] = (byte)(rs * 255 + 0.5);
                        wl[c3] = (byte)(gs * 255 + 0.5);
                        wl[c2] = (byte)(bs * 255 + 0.5);

                        // copy into main bitmap
                        System.Buffer.BlockCopy(wl, 0, bmp, (y * w + x) * 4, 4);
                    }
                }
            }
        }
    }
}
