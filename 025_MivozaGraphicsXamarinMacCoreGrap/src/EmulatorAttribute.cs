namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System;

    internal class EmulatorAttribute
    {
        internal const int firstGenerator = 256;

        public EmulatorAttribute()
        {
        }

        private static MivaFen.Graphics.PdfMatrix RegisterOutline(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Graphics.PdfMatrix childData)
        {
            MivaFen.Graphics.PdfMatrix createdMatrix = new MivaFen.Graphics.PdfMatrix();
            MivaFen.Core.Cos.PdfCosArray matrixObject = firstGenerator.CosShading[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;

            if (matrixObject != null)
            {
                createdMatrix = new MivaFen.Graphics.PdfMatrix(matrixObject.GetElementAsNumber(0), matrixObject.GetElementAsNumber(1), matrixObject.GetElementAsNumber(2), matrixObject.GetElementAsNumber(3),
                                                                   matrixObject.GetElementAsNumber(4), matrixObject.GetElementAsNumber(5));
            }

            MivaFen.Graphics.PdfMatrix targetMatrix = new MivaFen.Graphics.PdfMatrix(childData);
            targetMatrix.Invert();

            MivaFen.Graphics.PdfMatrix internalMatrix = new MivaFen.Graphics.PdfMatrix(createdMatrix);
            internalMatrix.Invert();
            targetMatrix.Multiply(internalMatrix, true);
            return targetMatrix;
        }

        private static bool PrintTextFile(int firstGenerator, double childData, double addressDisposed, double sessionList, double nextOptions, ref double currentNames)
        {
            if (addressDisposed == nextOptions)
            {
                return false;
            }

            if (addressDisposed < nextOptions)
            {
                if (firstGenerator < addressDisposed || firstGenerator >= nextOptions)
                {
                    return false;
                }
            }
            else if (firstGenerator < nextOptions || firstGenerator >= addressDisposed)
            {
                return false;
            }

            currentNames = childData + ((sessionList - childData)*(firstGenerator - addressDisposed))/(nextOptions - addressDisposed);
            return true;
        }

        internal static void OpenDrive(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Graphics.PdfMatrix transformMatrix = RegisterOutline(firstGenerator, addressDisposed);

            if (transformMatrix == null)
            {
                return;
            }

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = childData.Width;
            int height = childData.Height;

            double[] input = new double[2];
            double[] color;
            byte[] bgra = new byte[4];
            bgra[3] = (byte)sessionList;
            var bitmap = childData.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double tempx = x;
                    double tempy = y;
                    transformMatrix.TransformPoint(ref tempx, ref tempy);

                    if (tempx < xmin || tempx > xmax || tempy < ymin || tempy > ymax)
                    {
                        continue;
                    }

                    input[0] = tempx;
                    input[1] = tempy;
                    color = firstGenerator.CalculateColor(input);
                    firstGenerator.ColorSpace.ConvertToRgb(color, 0, bgra, 0, nextOptions);
                    bitmap[y][x] = (sessionList << 24) + (bgra[0] << 16) + (bgra[1] << 8) + (bgra[2]); 
                }
            }
        }

        internal static void OpenDrive(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Graphics.PdfMatrix transformMatrix = RegisterOutline(firstGenerator, addressDisposed);

            if (transformMatrix == null)
            {
                return;
            }

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = childData.Width;
            int height = childData.Height;

            double[] input = new double[2];
            double[] color;
            byte[] bgra = new byte[4];
            bgra[3] = (byte)sessionList;

            var bitmap = childData.Bitmap;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double tempx = x;
                    double tempy = y;
                    transformMatrix.TransformPoint(ref tempx, ref tempy);

                    if (tempx < xmin || tempx > xmax || tempy < ymin || tempy > ymax)
                    {
                        continue;
                    }

                    input[0] = tempx;
                    input[1] = tempy;
                    color = firstGenerator.CalculateColor(input);
                    firstGenerator.ColorSpace.ConvertToRgb(color, 0, bgra, 0, nextOptions);
                    Buffer.BlockCopy(bgra, 0, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void PrintBookmark(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = firstGenerator.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = childData.Width;
            int height = childData.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double magDsq = dx*dx + dy*dy;

            MivaFen.Graphics.PdfMatrix transformMatrix = new MivaFen.Graphics.PdfMatrix(addressDisposed);
            transformMatrix.Invert();

            var bitmap = childData.Bitmap;

            int red = 3;
            int blue = 2;
            int green = 1;
            int alpha = 0;

            double[] input = new double[1];
            double[] color;
            byte[] bgra = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < EmulatorAttribute.firstGenerator; ++i)
            {
                input[0] = (t1 - t0)*i/256 + t0;
                color = firstGenerator.CalculateColor(input);
                firstGenerator.ColorSpace.ConvertToRgb(color, 0, rgb, 0, nextOptions);
                bgra[4*i + red] = (byte)sessionList;
                bgra[4*i + blue] = rgb[0];
                bgra[4*i + green] = rgb[1];
                bgra[4*i + alpha] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double tempx = x;
                    double tempy = y;
                    transformMatrix.TransformPoint(ref tempx,ref tempy);
                    int t = (int)(((tempx - x0)*dx + (tempy - y0)*dy)/magDsq*255);

                    if (t < 0)
                    {
                        if (!firstGenerator.Extend[0])
                        {
                            continue;
                        }

                        t = 0;
                    }
                    else if (t >= EmulatorAttribute.firstGenerator)
                    {
                        if (!firstGenerator.Extend[1])
                        {
                            continue;
                        }

                        t = 255;
                    }

                    Buffer.BlockCopy(bgra, t*4, bitmap[y], x*4, 4);
                }
            }
        }

        internal static void PrintBookmark(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = firstGenerator.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = childData.Width;
            int height = childData.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double magDsq = dx*dx + dy*dy;

            MivaFen.Graphics.PdfMatrix transformMatrix = new MivaFen.Graphics.PdfMatrix(addressDisposed);
            transformMatrix.Invert();

            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;

            var bitmap = childData.Bitmap;

            double[] input = new double[1];
            double[] color;
            byte[] bgra = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < EmulatorAttribute.firstGenerator; ++i)
            {
                input[0] = (t1 - t0)*i/256 + t0;
                color = firstGenerator.CalculateColor(input);
                firstGenerator.ColorSpace.ConvertToRgb(color, 0, rgb, 0, nextOptions);
                bgra[4*i + alpha] = (byte)sessionList;
                bgra[4*i + blue] = rgb[0];
                bgra[4*i + green] = rgb[1];
                bgra[4*i + red] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double tempx = x;
                    double tempy = y;
                    transformMatrix.TransformPoint(ref tempx, ref tempy);
                    int t = (int)(((tempx - x0)*dx + (tempy - y0)*dy)/magDsq*255);

                    if (t < 0)
                    {
                        if (!firstGenerator.Extend[0])
                        {
                            continue;
                        }

                        t = 0;
                    }
                    else if (t >= EmulatorAttribute.firstGenerator)
                    {
                        if (!firstGenerator.Extend[1])
                        {
                            continue;
                        }

                        t = 255;
                    }

                    Buffer.BlockCopy(bgra, t*4, bitmap[y], x*4, 4);
                }
            }
        }

        internal static void RebuildRegistry(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = firstGenerator.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
            {
                return;
            }


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
            int width = childData.Width;
            int height = childData.Height;

            MivaFen.Graphics.PdfMatrix transformMatrix = new MivaFen.Graphics.PdfMatrix(addressDisposed);
            transformMatrix.Invert();

            bool bigCircle = false;

            if (r0 > r1)
            {
                int difference = (int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1));

                if (difference < r0 - r1)
                {
                    bigCircle = true;
                }
            }

            var bitmap = childData.Bitmap;

            int red = 2;
            int blue = 1;
            int green = 0;
            int alpha = 3;

            double[] input = new double[1];
            double[] color;
            byte[] bgra = new byte[1024];
            byte[] rgb = new byte[3];


            for (int i = 0; i < EmulatorAttribute.firstGenerator; ++i)
            {
                input[0] = (t1 - t0)*i/256 + t0;
                color = firstGenerator.CalculateColor(input);
                firstGenerator.ColorSpace.ConvertToRgb(color, 0, rgb, 0, nextOptions);
                bgra[4*i + alpha] = (byte)sessionList;
                bgra[4*i + red] = rgb[0];
                bgra[4*i + blue] = rgb[1];
                bgra[4*i + green] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double tempx = x;
                    double tempy = y;
                    transformMatrix.TransformPoint(ref tempx,ref tempy);

                    // solve for t
                    double b = -2*((tempx - x0)*(x1 - x0) + (tempy - y0)*(y1 - y0) + r0*(r1 - r0));
                    double c = (tempx - x0)*(tempx - x0) + (tempy - y0)*(tempy - y0) - r0*r0;

                    // solve linear equation
                    double tempt;
                    int t;

                    if (a == 0)
                    {
                        tempt = -c/b;
                    }
                    else
                    {
                        double discriminant = b*b - 4*a*c;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double tempd = Math.Sqrt(discriminant);
                        double temp1;
                        double temp2;

                        if (a > 0)
                        {
                            temp1 = (-b - tempd)/(2*a);
                            temp2 = (-b + tempd)/(2*a);
                        }
                        else
                        {
                            temp2 = (-b - tempd)/(2*a);
                            temp1 = (-b + tempd)/(2*a);
                        }

                        if (bigCircle)
                        {
                            if (temp1 < 0 && !firstGenerator.Extend[0])
                            {
                                tempt = temp2;
                            }
                            else
                            {
                                tempt = temp1;
                            }
                        }
                        else
                        {
                            if (temp2 > 1 && !firstGenerator.Extend[1])
                            {
                                tempt = temp1;
                            }
                            else
                            {
                                tempt = temp2;
                            }
                        }

                        if (r0 + tempt*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    t = (int)(tempt*255);

                    if (t < 0)
                    {
                        if (!firstGenerator.Extend[0])
                        {
                            continue;
                        }

                        t = 0;
                    }

                    if (t >= EmulatorAttribute.firstGenerator)
                    {
                        if (!firstGenerator.Extend[1])
                        {
                            continue;
                        }

                        t = 255;
                    }

                    Buffer.BlockCopy(bgra, t*4, bitmap[y], x*4, 4);
                }
            }
        }

        internal static void RebuildRegistry(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = firstGenerator.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
            int width = childData.Width;
            int height = childData.Height;

            MivaFen.Graphics.PdfMatrix transformMatrix = new MivaFen.Graphics.PdfMatrix(addressDisposed);
            transformMatrix.Invert();
            bool bigCircle = false;

            if (r0 > r1)
            {
                int difference = (int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1));

                if (difference < r0 - r1)
                {
                    bigCircle = true;
                }
            }

            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;

            var bitmap = childData.Bitmap;
            double[] input = new double[1];
            double[] color;
            byte[] bgra = new byte[1024];
            byte[] rgb = new byte[3];

            for (int i = 0; i < EmulatorAttribute.firstGenerator; ++i)
            {
                input[0] = (t1 - t0)*i/256 + t0;
                color = firstGenerator.CalculateColor(input);
                firstGenerator.ColorSpace.ConvertToRgb(color, 0, rgb, 0, nextOptions);
                bgra[4*i + alpha] = (byte)sessionList;
                bgra[4*i + blue] = rgb[0];
                bgra[4*i + green] = rgb[1];
                bgra[4*i + red] = rgb[2];
            }

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    double tempx = x;
                    double tempy = y;
                    transformMatrix.TransformPoint(ref tempx,ref tempy);

                    // solve for t
                    double b = -2*((tempx - x0)*(x1 - x0) + (tempy - y0)*(y1 - y0) + r0*(r1 - r0));
                    double c = (tempx - x0)*(tempx - x0) + (tempy - y0)*(tempy - y0) - r0*r0;

                    // solve linear equation
                    double tempt;
                    int t;

                    if (a == 0)
                    {
                        tempt = -c/b;
                    }
                    else
                    {
                        double discriminant = b*b - 4*a*c;

                        if (discriminant < 0)
                        {
                            continue;
                        }

                        double tempd = Math.Sqrt(discriminant);
                        double temp1;
                        double temp2;

                        if (a > 0)
                        {
                            temp1 = (-b - tempd)/(2*a);
                            temp2 = (-b + tempd)/(2*a);
                        }
                        else
                        {
                            temp2 = (-b - tempd)/(2*a);
                            temp1 = (-b + tempd)/(2*a);
                        }

                        if (bigCircle)
                        {
                            if (temp1 < 0 && !firstGenerator.Extend[0])
                            {
                                tempt = temp2;
                            }
                            else
                            {
                                tempt = temp1;
                            }
                        }
                        else
                        {
                            if (temp2 > 1 && !firstGenerator.Extend[1])
                            {
                                tempt = temp1;
                            }
                            else
                            {
                                tempt = temp2;
                            }
                        }

                        if (r0 + tempt*(r1 - r0) < 0)
                        {
                            continue;
                        }
                    }

                    t = (int)(tempt*255);

                    if (t < 0)
                    {
                        if (!firstGenerator.Extend[0])
                        {
                            continue;
                        }

                        t = 0;
                    }

                    if (t >= EmulatorAttribute.firstGenerator)
                    {
                        if (!firstGenerator.Extend[1])
                        {
                            continue;
                        }

                        t = 255;
                    }

                    Buffer.BlockCopy(bgra, t*4, bitmap[y], x*4, 4);
                }
            }
        }

        internal static void RemoveEditor(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            ControlLayout renderer = new ControlLayout();

            if (!renderer.ListTemplate(firstGenerator))
            {
                return;
            }

            MemoryContext[] memoryContexts = {new MemoryContext(), new MemoryContext(), new MemoryContext()};

            while (!renderer.SortToolbar)
            {
                MemoryContext currentContext = new MemoryContext();
                int flags = renderer.BatchBuildDatabase(currentContext, addressDisposed, nextOptions);

                if (flags == 0)
                {
                    memoryContexts[0] = currentContext;

                    for (int i = 1; i < 3; ++i)
                    {
                        renderer.BatchBuildDatabase(memoryContexts[i], addressDisposed, nextOptions);
                    }
                }
                else
                {
                    if (flags == 1)
                    {
                        memoryContexts[0] = memoryContexts[1];
                    }

                    memoryContexts[1] = memoryContexts[2];
                    memoryContexts[2] = currentContext;
                }

                OrderBuilder(childData, sessionList, memoryContexts);
            }
        }

        internal static void RemoveEditor(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            ControlLayout renderer = new ControlLayout();

            if (!renderer.ListTemplate(firstGenerator))
            {
                return;
            }

            MemoryContext[] memoryContexts = {new MemoryContext(), new MemoryContext(), new MemoryContext()};

            while (!renderer.SortToolbar)
            {
                MemoryContext currentContext = new MemoryContext();
                int flags = renderer.BatchBuildDatabase(currentContext, addressDisposed, nextOptions);

                if (flags == 0)
                {
                    memoryContexts[0] = currentContext;

                    for (int i = 1; i < 3; ++i)
                    {
                        renderer.BatchBuildDatabase(memoryContexts[i], addressDisposed, nextOptions);
                    }
                }
                else
                {
                    if (flags == 1)
                    {
                        memoryContexts[0] = memoryContexts[1];
                    }

                    memoryContexts[1] = memoryContexts[2];
                    memoryContexts[2] = currentContext;
                }

                OrderBuilder(childData, sessionList, memoryContexts);
            }
        }

        internal static void ReplaceDockingPane(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            int VerticesPerRow = (int)firstGenerator.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            if (VerticesPerRow < 2)
            {
                return;
            }

            ControlLayout renderer = new ControlLayout();

            if (!renderer.ListTemplate(firstGenerator))
            {
                return;
            }

            MemoryContext[] memoryContexts = new MemoryContext[VerticesPerRow*2];

            for (int i = 0; i < memoryContexts.Length; i++)
            {
                memoryContexts[i] = new MemoryContext();
            }

            if (!renderer.TestCondition(memoryContexts, 0, VerticesPerRow, addressDisposed, nextOptions))
            {
                return;
            }

            int row = 0;
            int currentRowOffset;
            int previousRowOffset;

            while (true)
            {
                currentRowOffset = row*VerticesPerRow;
                previousRowOffset = (1 - row)*VerticesPerRow;

                if (!renderer.TestCondition(memoryContexts, previousRowOffset, VerticesPerRow, addressDisposed, nextOptions))
                {
                    return;
                }

                MemoryContext[] internalContexts = new MemoryContext[3];

                for (int i = 1; i < VerticesPerRow; ++i)
                {
                    internalContexts[0] = memoryContexts[currentRowOffset + i];
                    internalContexts[1] = memoryContexts[previousRowOffset + i - 1];
                    internalContexts[2] = memoryContexts[currentRowOffset + i - 1];
                    OrderBuilder(childData, sessionList, internalContexts);

                    internalContexts[2] = memoryContexts[previousRowOffset + i];
                    OrderBuilder(childData, sessionList, internalContexts);
                }

                row = 1 - row;
            }
        }

        internal static void ReplaceDockingPane(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            int VerticesPerRow = (int)firstGenerator.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            if (VerticesPerRow < 2)
            {
                return;
            }

            ControlLayout renderer = new ControlLayout();

            if (!renderer.ListTemplate(firstGenerator))
            {
                return;
            }

            MemoryContext[] memoryContexts = new MemoryContext[VerticesPerRow*2];

            for (int i = 0; i < memoryContexts.Length; i++)
            {
                memoryContexts[i] = new MemoryContext();
            }

            if (!renderer.TestCondition(memoryContexts, 0, VerticesPerRow, addressDisposed, nextOptions))
            {
                return;
            }

            int row = 0;
            int currentRowOffset;
            int previousRowOffset;

            while (true)
            {
                currentRowOffset = row*VerticesPerRow;
                previousRowOffset = (1 - row)*VerticesPerRow;

                if (!renderer.TestCondition(memoryContexts, previousRowOffset, VerticesPerRow, addressDisposed, nextOptions))
                {
                    return;
                }

                MemoryContext[] internalContexts = new MemoryContext[3];

                for (int i = 1; i < VerticesPerRow; ++i)
                {
                    internalContexts[0] = memoryContexts[currentRowOffset + i];
                    internalContexts[1] = memoryContexts[previousRowOffset + i - 1];
                    internalContexts[2] = memoryContexts[currentRowOffset + i - 1];
                    OrderBuilder(childData, sessionList, internalContexts);

                    internalContexts[2] = memoryContexts[previousRowOffset + i];
                    OrderBuilder(childData, sessionList, internalContexts);
                }

                row = 1 - row;
            }
        }

        private static void OrderBuilder(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> firstGenerator, int childData, MemoryContext[] addressDisposed)
        {
            double minimum = addressDisposed[0].childData;
            double maximum = addressDisposed[0].childData;

            for (int i = 1; i < 3; i++)
            {
                if (minimum > addressDisposed[i].childData)
                {
                    minimum = addressDisposed[i].childData;
                }

                if (maximum < addressDisposed[i].childData)
                {
                    maximum = addressDisposed[i].childData;
                }
            }

            if (minimum == maximum)
            {
                return;
            }

            int ymin = (int)Math.Floor(minimum);
            int ymax = (int)Math.Ceiling(maximum);

            if (ymin < 0)
            {
                ymin = 0;
            }

            int width = firstGenerator.Width;
            int height = firstGenerator.Height;

            byte[] bgra = new byte[4];

            double[] temp0 = new double[3];
            double[] temp1 = new double[3];
            double[] temp2 = new double[3];
            double[] temp3 = new double[3];

            int red = 2;
            int green = 1;
            int blue = 0;
            int alpha = 3;

            var bitmap = firstGenerator.Bitmap;
            bgra[alpha] = (byte)childData;

            if (ymax >= height)
            {
                ymax = height - 1;
            }

            for (int item = ymin; item <= ymax; item++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; ++edge)
                {
                    MemoryContext context0 = addressDisposed[edge];
                    MemoryContext context1 = addressDisposed[(edge + 1)%3];

                    if (!PrintTextFile(item, context0.firstGenerator, context0.childData, context1.firstGenerator, context1.childData, ref temp0[count]))
                    {
                        continue;
                    }

                    temp1[count] = context0.addressDisposed + (context1.addressDisposed - context0.addressDisposed)*(item - context0.childData)/(context1.childData - context0.childData);
                    temp2[count] = context0.sessionList + (context1.sessionList - context0.sessionList)*(item - context0.childData)/(context1.childData - context0.childData);
                    temp3[count] = context0.nextOptions + (context1.nextOptions - context0.nextOptions)*(item - context0.childData)/(context1.childData - context0.childData);
                    count += 1;
                }

                if (count != 2)
                {
                    continue;
                }

                int x0;
                int x1;
                int left;
                int right;

                if (temp0[0] < temp0[1])
                {
                    x0 = (int)Math.Floor(temp0[0]);
                    x1 = (int)Math.Ceiling(temp0[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    x0 = (int)Math.Floor(temp0[1]);
                    x1 = (int)Math.Ceiling(temp0[0]);
                    left = 1;
                    right = 0;
                }

                int begin = x0;
                int end = x1;

                if (begin < 0)
                {
                    begin = 0;
                }

                if (end > width)
                {
                    end = width;
                }

                double step1 = (temp1[right] - temp1[left])/(x1 - x0);
                double step2 = (temp2[right] - temp2[left])/(x1 - x0);
                double step3 = (temp3[right] - temp3[left])/(x1 - x0);
                double begin1 = temp1[left] + (begin - x0)*step1;
                double begin2 = temp2[left] + (begin - x0)*step2;
                double begin3 = temp3[left] + (begin - x0)*step3;

                for (int x = begin; x < end; x++)
                {
                    begin1 += step1;
                    begin2 += step2;
                    begin3 += step3;
                    bgra[red] = (byte)(begin1*255 + 0.5);
                    bgra[green] = (byte)(begin2*255 + 0.5);
                    bgra[blue] = (byte)(begin3*255 + 0.5);
                    Buffer.BlockCopy(bgra, 0, bitmap[item], x*4, 4);
                }
            }
        }

        private static void OrderBuilder(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> firstGenerator, int childData, MemoryContext[] addressDisposed)
        {
            double minimum = addressDisposed[0].childData;
            double maximum = addressDisposed[0].childData;

            for (int i = 1; i < 3; i++)
            {
                if (minimum > addressDisposed[i].childData)
                {
                    minimum = addressDisposed[i].childData;
                }

                if (maximum < addressDisposed[i].childData)
                {
                    maximum = addressDisposed[i].childData;
                }
            }

            if (minimum == maximum)
            {
                return;
            }

            int ymin = (int)Math.Floor(minimum);
            int ymax = (int)Math.Ceiling(maximum);

            if (ymin < 0)
            {
                ymin = 0;
            }

            int width = firstGenerator.Width;
            int height = firstGenerator.Height;

            byte[] bgra = new byte[4];

            double[] temp0 = new double[3];
            double[] temp1 = new double[3];
            double[] temp2 = new double[3];
            double[] temp3 = new double[3];

            int blue = 0;
            int green = 1;
            int red = 2;
            int alpha = 3;

            var bitmap = firstGenerator.Bitmap;
            bgra[alpha] = (byte)childData;

            if (ymax >= height)
            {
                ymax = height - 1;
            }

            for (int item = ymin; item <= ymax; item++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; ++edge)
                {
                    MemoryContext context0 = addressDisposed[edge];
                    MemoryContext context1 = addressDisposed[(edge + 1)%3];

                    if (!PrintTextFile(item, context0.firstGenerator, context0.childData, context1.firstGenerator, context1.childData, ref temp0[count]))
                    {
                        continue;
                    }

                    temp1[count] = context0.addressDisposed + (context1.addressDisposed - context0.addressDisposed)*(item - context0.childData)/(context1.childData - context0.childData);
                    temp2[count] = context0.sessionList + (context1.sessionList - context0.sessionList)*(item - context0.childData)/(context1.childData - context0.childData);
                    temp3[count] = context0.nextOptions + (context1.nextOptions - context0.nextOptions)*(item - context0.childData)/(context1.childData - context0.childData);
                    count += 1;
                }

                if (count != 2)
                {
                    continue;
                }

                int x0;
                int x1;
                int left;
                int right;

                if (temp0[0] < temp0[1])
                {
                    x0 = (int)Math.Floor(temp0[0]);
                    x1 = (int)Math.Ceiling(temp0[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    x0 = (int)Math.Floor(temp0[1]);
                    x1 = (int)Math.Ceiling(temp0[0]);
                    left = 1;
                    right = 0;
                }

                int begin = x0;
                int end = x1;

                if (begin < 0)
                {
                    begin = 0;
                }

                if (end > width)
                {
                    end = width;
                }

                double step1 = (temp1[right] - temp1[left])/(x1 - x0);
                double step2 = (temp2[right] - temp2[left])/(x1 - x0);
                double step3 = (temp3[right] - temp3[left])/(x1 - x0);
                double begin1 = temp1[left] + (begin - x0)*step1;
                double begin2 = temp2[left] + (begin - x0)*step2;
                double begin3 = temp3[left] + (begin - x0)*step3;

                for (int x = begin; x < end; x++)
                {
                    begin1 += step1;
                    begin2 += step2;
                    begin3 += step3;
                    bgra[blue] = (byte)(begin1*255 + 0.5);
                    bgra[green] = (byte)(begin2*255 + 0.5);
                    bgra[red] = (byte)(begin3*255 + 0.5);
                    Buffer.BlockCopy(bgra, 0, bitmap[item], x*4, 4);
                }
            }
        }

        internal static void OpenDrive(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Graphics.PdfMatrix transformMatrix = RegisterOutline(firstGenerator, addressDisposed);

            if (transformMatrix == null)
            {
                return;
            }

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray ?? new MivaFen.Core.Cos.PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xmin = domain.GetElementAsNumber(0);
            double xmax = domain.GetElementAsNumber(1);
            double ymin = domain.GetElementAsNumber(2);
            double ymax = domain.GetElementAsNumber(3);

            int width = childData.Width;
            int height = childData.Height;

            double[] input = new double[2];
            double[] color;
            byte[] bgra = new byte[4];
            bgra[3] = (byte)sessionList;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = childData as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double tempx = x;
                        double tempy = y;
                        transformMatrix.TransformPoint(ref tempx, ref tempy);

                        if (tempx < xmin || tempx > xmax || tempy < ymin || tempy > ymax)
                        {
                            continue;
                        }

                        input[0] = tempx;
                        input[1] = tempy;
                        color = firstGenerator.CalculateColor(input);
                        firstGenerator.ColorSpace.ConvertToRgb(color, 0, bgra, 0, nextOptions);
                        bitmap[y*width + x] = (sessionList << 24) + (bgra[0] << 16) + (bgra[1] << 8) + (bgra[2]);
                    }
                }

                return;
            }

            MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = childData as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

            if (byteSurface != null)
            {
                byte[] bitmap = byteSurface.Bitmap;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        double tempx = x;
                        double tempy = y;
                        transformMatrix.TransformPoint(ref tempx, ref tempy);

                        if (tempx < xmin || tempx > xmax || tempy < ymin || tempy > ymax)
                        {
                            continue;
                        }

                        input[0] = tempx;
                        input[1] = tempy;
                        color = firstGenerator.CalculateColor(input);
                        firstGenerator.ColorSpace.ConvertToRgb(color, 0, bgra, 0, nextOptions);
                        Buffer.BlockCopy(bgra, 0, bitmap, ((y*width) + x)*4, 4);
                    }
                }
            }
        }

        internal static void PrintBookmark(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = firstGenerator.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            int width = childData.Width;
            int height = childData.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;
            double magDsq = dx*dx + dy*dy;

            MivaFen.Graphics.PdfMatrix transformMatrix = new MivaFen.Graphics.PdfMatrix(addressDisposed);
            transformMatrix.Invert();

            Array bitmap = null;
            int color0 = 0, color1 = 0, color2 = 0, color3 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = childData as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                color3 = 3;
                color0 = 2;
                color1 = 1;
                color2 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = childData as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    color0 = 0;
                    color1 = 1;
                    color2 = 2;
                    color3 = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] bgra = new byte[1024];
                byte[] rgb = new byte[3];

                for (int i = 0; i < EmulatorAttribute.firstGenerator; ++i)
                {
                    input[0] = (t1 - t0)*i/256 + t0;
                    color = firstGenerator.CalculateColor(input);
                    firstGenerator.ColorSpace.ConvertToRgb(color, 0, rgb, 0, nextOptions);
                    bgra[4*i + color3] = (byte)sessionList;
                    bgra[4*i + color0] = rgb[0];
                    bgra[4*i + color1] = rgb[1];
                    bgra[4*i + color2] = rgb[2];
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double tempx = x;
                        double tempy = y;
                        transformMatrix.TransformPoint(ref tempx, ref tempy);
                        int t = (int)(((tempx - x0)*dx + (tempy - y0)*dy)/magDsq*255);

                        if (t < 0)
                        {
                            if (!firstGenerator.Extend[0])
                            {
                                continue;
                            }

                            t = 0;
                        }
                        else if (t >= EmulatorAttribute.firstGenerator)
                        {
                            if (!firstGenerator.Extend[1])
                            {
                                continue;
                            }

                            t = 255;
                        }

                        Buffer.BlockCopy(bgra, t*4, bitmap, (y*width + x)*4, 4);
                    }
                }
            }
        }

        internal static void RebuildRegistry(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            MivaFen.Core.Cos.PdfCosArray coords = firstGenerator.CosShading[MivaFen.Core.PdfNames.Coords] as MivaFen.Core.Cos.PdfCosArray;

            if (coords == null || coords.Length < 6)
            {
                return;
            }


            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double r0 = coords.GetElementAsNumber(2);
            double x1 = coords.GetElementAsNumber(3);
            double y1 = coords.GetElementAsNumber(4);
            double r1 = coords.GetElementAsNumber(5);
            double t0 = 0;
            double t1 = 1;

            MivaFen.Core.Cos.PdfCosArray domain = firstGenerator.CosShading[MivaFen.Core.PdfNames.Domain] as MivaFen.Core.Cos.PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    t0 = domain.GetElementAsNumber(0);
                    t1 = domain.GetElementAsNumber(1);
                }
            }

            double a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
            int width = childData.Width;
            int height = childData.Height;

            MivaFen.Graphics.PdfMatrix transformMatrix = new MivaFen.Graphics.PdfMatrix(addressDisposed);
            transformMatrix.Invert();
            bool bigCircle = false;

            if (r0 > r1)
            {
                int difference = (int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1));

                if (difference < r0 - r1)
                {
                    bigCircle = true;
                }
            }

            Array bitmap = null;
            int color0 = 0, color1 = 0, color2 = 0, color3 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = childData as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                color3 = 3;
                color0 = 2;
                color1 = 1;
                color2 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = childData as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    color0 = 0;
                    color1 = 1;
                    color2 = 2;
                    color3 = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            if (bitmap != null)
            {
                double[] input = new double[1];
                double[] color;
                byte[] bgra = new byte[1024];
                byte[] rgb = new byte[3];


                for (int i = 0; i < EmulatorAttribute.firstGenerator; ++i)
                {
                    input[0] = (t1 - t0)*i/256 + t0;
                    color = firstGenerator.CalculateColor(input);
                    firstGenerator.ColorSpace.ConvertToRgb(color, 0, rgb, 0, nextOptions);
                    bgra[4*i + color3] = (byte)sessionList;
                    bgra[4*i + color0] = rgb[0];
                    bgra[4*i + color1] = rgb[1];
                    bgra[4*i + color2] = rgb[2];
                }

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        double tempx = x;
                        double tempy = y;
                        transformMatrix.TransformPoint(ref tempx,ref tempy);

                        // solve for t
                        double b = -2*((tempx - x0)*(x1 - x0) + (tempy - y0)*(y1 - y0) + r0*(r1 - r0));
                        double c = (tempx - x0)*(tempx - x0) + (tempy - y0)*(tempy - y0) - r0*r0;

                        // solve linear equation
                        double tempt;
                        int t;

                        if (a == 0)
                        {
                            tempt = -c/b;
                        }
                        else
                        {
                            double discriminant = b*b - 4*a*c;

                            if (discriminant < 0)
                            {
                                continue;
                            }

                            double tempd = Math.Sqrt(discriminant);
                            double temp1;
                            double temp2;

                            if (a > 0)
                            {
                                temp1 = (-b - tempd)/(2*a);
                                temp2 = (-b + tempd)/(2*a);
                            }
                            else
                            {
                                temp2 = (-b - tempd)/(2*a);
                                temp1 = (-b + tempd)/(2*a);
                            }

                            if (bigCircle)
                            {
                                if (temp1 < 0 && !firstGenerator.Extend[0])
                                {
                                    tempt = temp2;
                                }
                                else
                                {
                                    tempt = temp1;
                                }
                            }
                            else
                            {
                                if (temp2 > 1 && !firstGenerator.Extend[1])
                                {
                                    tempt = temp1;
                                }
                                else
                                {
                                    tempt = temp2;
                                }
                            }

                            if (r0 + tempt*(r1 - r0) < 0)
                            {
                                continue;
                            }
                        }

                        t = (int)(tempt*255);

                        if (t < 0)
                        {
                            if (!firstGenerator.Extend[0])
                            {
                                continue;
                            }

                            t = 0;
                        }

                        if (t >= EmulatorAttribute.firstGenerator)
                        {
                            if (!firstGenerator.Extend[1])
                            {
                                continue;
                            }

                            t = 255;
                        }

                        Buffer.BlockCopy(bgra, t*4, bitmap, (y*width + x)*4, 4);
                    }
                }
            }
        }

        internal static void RemoveEditor(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            ControlLayout renderer = new ControlLayout();

            if (!renderer.ListTemplate(firstGenerator))
            {
                return;
            }

            MemoryContext[] memoryContexts = {new MemoryContext(), new MemoryContext(), new MemoryContext()};

            while (!renderer.SortToolbar)
            {
                MemoryContext currentContext = new MemoryContext();
                int flags = renderer.BatchBuildDatabase(currentContext, addressDisposed, nextOptions);

                if (flags == 0)
                {
                    memoryContexts[0] = currentContext;

                    for (int i = 1; i < 3; ++i)
                    {
                        renderer.BatchBuildDatabase(memoryContexts[i], addressDisposed, nextOptions);
                    }
                }
                else
                {
                    if (flags == 1)
                    {
                        memoryContexts[0] = memoryContexts[1];
                    }

                    memoryContexts[1] = memoryContexts[2];
                    memoryContexts[2] = currentContext;
                }

                OrderBuilder(childData, sessionList, memoryContexts);
            }
        }

        internal static void ReplaceDockingPane(MivaFen.Rendering.Core.GraphicShading firstGenerator, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface childData, MivaFen.Graphics.PdfMatrix addressDisposed, int sessionList, int nextOptions)
        {
            int VerticesPerRow = (int)firstGenerator.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.VerticesPerRow, 0);

            if (VerticesPerRow < 2)
            {
                return;
            }

            ControlLayout renderer = new ControlLayout();

            if (!renderer.ListTemplate(firstGenerator))
            {
                return;
            }

            MemoryContext[] memoryContexts = new MemoryContext[VerticesPerRow*2];

            for (int i = 0; i < memoryContexts.Length; i++)
            {
                memoryContexts[i] = new MemoryContext();
            }

            if (!renderer.TestCondition(memoryContexts, 0, VerticesPerRow, addressDisposed, nextOptions))
            {
                return;
            }

            int row = 0;
            int currentRowOffset;
            int previousRowOffset;

            while (true)
            {
                currentRowOffset = row*VerticesPerRow;
                previousRowOffset = (1 - row)*VerticesPerRow;

                if (!renderer.TestCondition(memoryContexts, previousRowOffset, VerticesPerRow, addressDisposed, nextOptions))
                {
                    return;
                }

                MemoryContext[] internalContexts = new MemoryContext[3];

                for (int i = 1; i < VerticesPerRow; ++i)
                {
                    internalContexts[0] = memoryContexts[currentRowOffset + i];
                    internalContexts[1] = memoryContexts[previousRowOffset + i - 1];
                    internalContexts[2] = memoryContexts[currentRowOffset + i - 1];
                    OrderBuilder(childData, sessionList, internalContexts);

                    internalContexts[2] = memoryContexts[previousRowOffset + i];
                    OrderBuilder(childData, sessionList, internalContexts);
                }

                row = 1 - row;
            }
        }

        private static void OrderBuilder(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface firstGenerator, int childData, MemoryContext[] addressDisposed)
        {
            double minimum = addressDisposed[0].childData;
            double maximum = addressDisposed[0].childData;

            for (int i = 1; i < 3; i++)
            {
                if (minimum > addressDisposed[i].childData)
                {
                    minimum = addressDisposed[i].childData;
                }

                if (maximum < addressDisposed[i].childData)
                {
                    maximum = addressDisposed[i].childData;
                }
            }

            if (minimum == maximum)
            {
                return;
            }

            int ymin = (int)Math.Floor(minimum);
            int ymax = (int)Math.Ceiling(maximum);

            if (ymin < 0)
            {
                ymin = 0;
            }

            int width = firstGenerator.Width;
            int height = firstGenerator.Height;

            byte[] bgraSingle = new byte[4];

            double[] temp0 = new double[3];
            double[] temp1 = new double[3];
            double[] temp2 = new double[3];
            double[] temp3 = new double[3];

            Array bitmap = null;
            int color0 = 0, color1 = 0, color2 = 0, color3 = 0;

            MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface intSurface = firstGenerator as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;

                color3 = 3;
                color0 = 2;
                color1 = 1;
                color2 = 0;
            }
            else
            {
                MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface byteSurface = firstGenerator as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    color0 = 0;
                    color1 = 1;
                    color2 = 2;
                    color3 = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }

            bgraSingle[color3] = (byte)childData;

            if (ymax >= height)
            {
                ymax = height - 1;
            }

            for (int item = ymin; item <= ymax; item++)
            {
                int count = 0;

                for (int edge = 0; edge < 3; ++edge)
                {
                    MemoryContext context0 = addressDisposed[edge];
                    MemoryContext context1 = addressDisposed[(edge + 1)%3];

                    if (!PrintTextFile(item, context0.firstGenerator, context0.childData, context1.firstGenerator, context1.childData, ref temp0[count]))
                    {
                        continue;
                    }

                    temp1[count] = context0.addressDisposed + (context1.addressDisposed - context0.addressDisposed)*(item - context0.childData)/(context1.childData - context0.childData);
                    temp2[count] = context0.sessionList + (context1.sessionList - context0.sessionList)*(item - context0.childData)/(context1.childData - context0.childData);
                    temp3[count] = context0.nextOptions + (context1.nextOptions - context0.nextOptions)*(item - context0.childData)/(context1.childData - context0.childData);
                    count += 1;
                }

                if (count != 2)
                {
                    continue;
                }

                int x0;
                int x1;
                int left;
                int right;

                if (temp0[0] < temp0[1])
                {
                    x0 = (int)Math.Floor(temp0[0]);
                    x1 = (int)Math.Ceiling(temp0[1]);
                    left = 0;
                    right = 1;
                }
                else
                {
                    x0 = (int)Math.Floor(temp0[1]);
                    x1 = (int)Math.Ceiling(temp0[0]);
                    left = 1;
                    right = 0;
                }

                int begin = x0;
                int end = x1;

                if (begin < 0)
                {
                    begin = 0;
                }

                if (end > width)
                {
                    end = width;
                }

                double step1 = (temp1[right] - temp1[left])/(x1 - x0);
                double step2 = (temp2[right] - temp2[left])/(x1 - x0);
                double step3 = (temp3[right] - temp3[left])/(x1 - x0);
                double begin1 = temp1[left] + (begin - x0)*step1;
                double begin2 = temp2[left] + (begin - x0)*step2;
                double begin3 = temp3[left] + (begin - x0)*step3;

                for (int x = begin; x < end; x++)
                {
                    begin1 += step1;
                    begin2 += step2;
                    begin3 += step3;
                    bgraSingle[color0] = (byte)(begin1*255 + 0.5);
                    bgraSingle[color1] = (byte)(begin2*255 + 0.5);
                    bgraSingle[color2] = (byte)(begin3*255 + 0.5);

                    Buffer.BlockCopy(bgraSingle, 0, bitmap, (item*width + x)*4, 4);
                }
            }
        }
    }
}
