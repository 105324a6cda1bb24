namespace MivaFen.Render.Xamarin.iOS
{
	#region Using Directives

	using System;
	using MivaFen.Graphics;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Rendering.RenderingSurfaces;

	#endregion //Using Directives

	internal class PdfMeshDrawHelper
	{
        #region Constants

        internal const int colorTableSize = 256;

        #endregion //Constants

        #region FunctionShading

        private static PdfMatrix GetInverseMatrix(MivaFen.Rendering.Core.GraphicShading shading, PdfMatrix transform)
        {
            PdfMatrix matrix = new PdfMatrix();

            PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

            if (cosMatrix != null)
            {
                matrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
            }

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            PdfMatrix invMatrix = new PdfMatrix(matrix);
            invMatrix.Invert();

            inverseTransform.Multiply(invMatrix, true);

            return inverseTransform;
        }

        private static bool IntersectEdge(int y, double xStart, double yStart, double xEnd, double yEnd, ref double x)
        {
            if (yStart == yEnd)
            {
                return false;
            }

            if (yStart < yEnd)
            {
                if (y < yStart || y > yEnd)
                {
                    return false;
                }
            }
            else
            {
                if (y < yEnd || y > yStart)
                {
                    return false;
                }
            }

            x = xStart + ((xEnd - xStart) * (y - yStart)) / (yEnd - yStart);

            return true;
        }

        internal static void GeneratePath(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix invMatrix = GetInverseMatrix(shading, transform);

            if (invMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] colorPoint = new double[2];
            double[] color;

            byte[] bitmapData = new byte[4];
            bitmapData[3] = (byte)alpha;

            int[][] bitmap = surface.Bitmap;

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double px = (double)x;
                    double py = (double)y;
                    invMatrix.TransformPoint(ref px, ref py);

                    if (px < xMin)
                    {
                        continue;
                    }

                    if (px > xMax)
                    {
                        continue;
                    }

                    if (py < yMin)
                    {
                        continue;
                    }

                    if (py > yMax)
                    {
                        continue;
                    }

                    colorPoint[0] = px;
                    colorPoint[1] = py;
                    color = shading.CalculateColor(colorPoint);
                    shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                    bitmap[y][x] = (alpha << 24) + (bitmapData[0] << 16) + (bitmapData[1] << 8) + bitmapData[2];
                }
            }
        }

        internal static void GeneratePath(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix invMatrix = GetInverseMatrix(shading, transform);

            if (invMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] colorPoint = new double[2];
            double[] color;

            byte[] bitmapData = new byte[4];
            bitmapData[3] = (byte)alpha;

            byte[][] bitmap = surface.Bitmap;

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double px = (double)x;
                    double py = (double)y;
                    invMatrix.TransformPoint(ref px, ref py);

                    if (px < xMin)
                    {
                        continue;
                    }

                    if (px > xMax)
                    {
                        continue;
                    }

                    if (py < yMin)
                    {
                        continue;
                    }

                    if (py > yMax)
                    {
                        continue;
                    }

                    colorPoint[0] = px;
                    colorPoint[1] = py;
                    color = shading.CalculateColor(colorPoint);
                    shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                    //copy 4 bytes from memory to strip
                    System.Buffer.BlockCopy(bitmapData, 0, bitmap[y], x * 4, 4);
                }
            }
        }

		#endregion //FunctionShading

		#region LinearShading

        internal static void ChangeTemplate(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                } //if
            } //if

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            int[][] bitmap = surface.Bitmap;

            int alphaIndex = 3;
            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;

            double[] samplePoint = new double[1];
            double[] color;
            byte[] colors = new byte[colorTableSize * 4];
            byte[] bitmapData = new byte[3];

            for (int i = 0; i < colorTableSize; i++)
            {
                samplePoint[0] = (d1 - d0) * i / (double)colorTableSize + d0;
                color = shading.CalculateColor(samplePoint);

                shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);
                colors[4 * i + alphaIndex] = (byte)alpha;
                colors[4 * i + redIndex] = bitmapData[0];
                colors[4 * i + greenIndex] = bitmapData[1];
                colors[4 * i + blueIndex] = bitmapData[2];
            } //for

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double px = (double)x;
                    double py = (double)y;
                    inverseTransform.TransformPoint(ref px, ref py);

                    int i = (int)((((px - x0) * dx + (py - y0) * dy) / d) * 255.0);

                    if (i < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        } //if

                        i = 0;
                    } //if
                    else if (i >= colorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = colorTableSize - 1;
                    }

                    //copy 4 bytes from memory to strip
                    System.Buffer.BlockCopy(colors, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void ChangeTemplate(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                } //if
            } //if

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] samplePoint = new double[1];
            double[] color;
            byte[] colors = new byte[colorTableSize * 4];
            byte[] bitmapData = new byte[3];

            for (int i = 0; i < colorTableSize; i++)
            {
                samplePoint[0] = (d1 - d0) * i / (double)colorTableSize + d0;
                color = shading.CalculateColor(samplePoint);

                shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                colors[4 * i + alphaIndex] = (byte)alpha;
                colors[4 * i + redIndex] = bitmapData[0];
                colors[4 * i + greenIndex] = bitmapData[1];
                colors[4 * i + blueIndex] = bitmapData[2];
            } //for

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double px = (double)x;
                    double py = (double)y;
                    inverseTransform.TransformPoint(ref px, ref py);

                    int i = (int)((((px - x0) * dx + (py - y0) * dy) / d) * 255.0);

                    if (i < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        } //if

                        i = 0;
                    } //if
                    else if (i >= colorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = colorTableSize - 1;
                    }

                    //copy 4 bytes from memory to strip
                    System.Buffer.BlockCopy(colors, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

		#endregion //LinearShading

		#region RadialShading

        internal static void DetachConnection(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            double c = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            bool endInsideStart = false;

            if (r0 > r1)
            {
                int distanceTemp = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distanceTemp < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            int greenIndex = 1;
            int redIndex = 2;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            double[] samplePoint = new double[1];
            double[] color;
            byte[] colors = new byte[colorTableSize * 4];
            byte[] bitmapData = new byte[3];

            for (int i = 0; i < colorTableSize; i++)
            {
                samplePoint[0] = (d1 - d0) * i / (double)colorTableSize + d0;
                color = shading.CalculateColor(samplePoint);

                shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                colors[4 * i + alphaIndex] = (byte)alpha;
                colors[4 * i + redIndex] = bitmapData[0];
                colors[4 * i + greenIndex] = bitmapData[1];
                colors[4 * i + blueIndex] = bitmapData[2];
            } //for

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double px = (double)x;
                    double py = (double)y;
                    inverseTransform.TransformPoint(ref px, ref py);

                    double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double a = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;

                    if (c == 0)
                    {
                        //linear function
                        t = -a / b;
                    } //if
                    else
                    {
                        double d = b * b - 4 * c * a;

                        if (d < 0)
                        {
                            continue; // no intersection
                        } //if

                        double sqrt = Math.Sqrt(d);

                        double tLow;
                        double tHigh;

                        if (c > 0)
                        {
                            tLow = (-b - sqrt) / (2 * c);
                            tHigh = (-b + sqrt) / (2 * c);
                        } //if
                        else
                        {
                            tHigh = (-b - sqrt) / (2 * c);
                            tLow = (-b + sqrt) / (2 * c);
                        } //else

                        if (endInsideStart)
                        {
                            if (tLow < 0.0 && !shading.Extend[0])
                            {
                                t = tHigh;
                            } //if
                            else
                            {
                                t = tLow;
                            } //else
                        } //if
                        else
                        {
                            if (tHigh > 1.0 && !shading.Extend[1])
                            {
                                t = tLow;
                            } //if
                            else
                            {
                                t = tHigh;
                            } //else
                        }

                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue; // radius is negative: no reflection
                        }
                    }

                    int i = (int)(t * 255.0);

                    if (i < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        } //if

                        i = 0;
                    } //if

                    if (i >= colorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = colorTableSize - 1;
                    }

                    //copy 4 bytes from memory to strip
                    System.Buffer.BlockCopy(colors, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

        internal static void DetachConnection(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null && domain.Length > 1)
            {
                d0 = domain.GetElementAsNumber(0);
                d1 = domain.GetElementAsNumber(1);
            }

            double c = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            bool endInsideStart = false;

            if (r0 > r1)
            {
                int distanceTemp = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distanceTemp < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            double[] samplePoint = new double[1];
            double[] color;
            byte[] colors = new byte[colorTableSize * 4];
            byte[] bitmapData = new byte[3];

            for (int i = 0; i < colorTableSize; i++)
            {
                samplePoint[0] = (d1 - d0) * i / (double)colorTableSize + d0;
                color = shading.CalculateColor(samplePoint);

                shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                colors[4 * i + alphaIndex] = (byte)alpha;
                colors[4 * i + redIndex] = bitmapData[0];
                colors[4 * i + greenIndex] = bitmapData[1];
                colors[4 * i + blueIndex] = bitmapData[2];
            } //for

            for (int y = 0; y < surfaceHeight; y++)
            {
                for (int x = 0; x < surfaceWidth; x++)
                {
                    double px = (double)x;
                    double py = (double)y;
                    inverseTransform.TransformPoint(ref px, ref py);

                    double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double a = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                    double t;

                    if (c == 0)
                    {
                        t = -a / b;
                    } //if
                    else
                    {
                        double d = b * b - 4 * c * a;

                        if (d < 0)
                        {
                            continue; // no intersection
                        } //if

                        double sqrt = Math.Sqrt(d);

                        double tLow;
                        double tHigh;

                        if (c > 0)
                        {
                            tLow = (-b - sqrt) / (2 * c);
                            tHigh = (-b + sqrt) / (2 * c);
                        } //if
                        else
                        {
                            tHigh = (-b - sqrt) / (2 * c);
                            tLow = (-b + sqrt) / (2 * c);
                        } //else

                        if (endInsideStart)
                        {
                            if (tLow < 0.0 && !shading.Extend[0])
                            {
                                t = tHigh;
                            } //if
                            else
                            {
                                t = tLow;
                            } //else
                        } //if
                        else
                        {
                            if (tHigh > 1.0 && !shading.Extend[1])
                            {
                                t = tLow;
                            } //if
                            else
                            {
                                t = tHigh;
                            } //else
                        }

                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue; // radius is negative: no reflection
                        }
                    }

                    int i = (int)(t * 255.0);

                    if (i < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        } //if

                        i = 0;
                    } //if

                    if (i >= colorTableSize)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }

                        i = colorTableSize - 1;
                    }

                    //copy 4 bytes from memory to strip
                    System.Buffer.BlockCopy(colors, i * 4, bitmap[y], x * 4, 4);
                }
            }
        }

		#endregion //RadialShading

		#region TriangleShading

        internal static void GenerateDrive(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ProcessSet[] vertices = new ProcessSet[3] { new ProcessSet(), new ProcessSet(), new ProcessSet() };

            OptionsDesigner meshReader = new OptionsDesigner();

            if (!meshReader.CleanPartition(shading))
            {
                return;
            }

            while (!meshReader.ProcessStream)
            {
                ProcessSet nextVertex = new ProcessSet();

                int flag = meshReader.ToggleImage(nextVertex, transform, conversionMode);

                if (flag == 0)
                {
                    vertices[0] = nextVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.ToggleImage(vertices[i], transform, conversionMode);
                    }
                } //if
                else
                {
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = nextVertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }

        internal static void GenerateDrive(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ProcessSet[] vertices = new ProcessSet[3] { new ProcessSet(), new ProcessSet(), new ProcessSet() };

            OptionsDesigner meshReader = new OptionsDesigner();

            if (!meshReader.CleanPartition(shading))
            {
                return;
            }

            while (!meshReader.ProcessStream)
            {
                ProcessSet nextVertex = new ProcessSet();
                int flag = meshReader.ToggleImage(nextVertex, transform, conversionMode);

                if (flag == 0)
                {
                    vertices[0] = nextVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.ToggleImage(vertices[i], transform, conversionMode);
                    }//for
                } //if
                else
                {
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }//if

                    vertices[1] = vertices[2];
                    vertices[2] = nextVertex;
                }//else

                FillTriangle(surface, alpha, vertices);
            }//while
        }

        internal static void DisableTeltanex(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }//if

            OptionsDesigner meshReader = new OptionsDesigner();

            if (!meshReader.CleanPartition(shading))
            {
                return;
            }//if

            ProcessSet[] vertices = new ProcessSet[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ProcessSet();
            }

            if (!meshReader.SplitFunction(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int buf = 0;

            while (true)
            {
                int ind = buf * verticesPerRow;
                int indPrev = (1 - buf) * verticesPerRow;

                if (!meshReader.SplitFunction(vertices, indPrev, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                ProcessSet[] vertices1 = new ProcessSet[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices1[0] = vertices[ind + i];
                    vertices1[1] = vertices[indPrev + i - 1];
                    vertices1[2] = vertices[ind + i - 1];
                    FillTriangle(surface, alpha, vertices1);

                    vertices1[2] = vertices[indPrev + i];
                    FillTriangle(surface, alpha, vertices1);
                }//for

                buf = 1 - buf;
            }
        }

        internal static void DisableTeltanex(MivaFen.Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            OptionsDesigner meshReader = new OptionsDesigner();

            if (!meshReader.CleanPartition(shading))
            {
                return;
            }

            ProcessSet[] vertices = new ProcessSet[verticesPerRow * 2];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ProcessSet();
            }

            if (!meshReader.SplitFunction(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int buf = 0;

            while (true)
            {
                int ind = buf * verticesPerRow;
                int indPrev = (1 - buf) * verticesPerRow;

                if (!meshReader.SplitFunction(vertices, indPrev, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                ProcessSet[] vertices1 = new ProcessSet[3];

                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices1[0] = vertices[ind + i];
                    vertices1[1] = vertices[indPrev + i - 1];
                    vertices1[2] = vertices[ind + i - 1];
                    FillTriangle(surface, alpha, vertices1);

                    vertices1[2] = vertices[indPrev + i];
                    FillTriangle(surface, alpha, vertices1);
                }  //for

                buf = 1 - buf;
            }//while
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ProcessSet[] triangle)
        {
            double yMin = triangle[0].keywordsInstance;
            double yMax = triangle[0].keywordsInstance;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].keywordsInstance)
                {
                    yMin = triangle[i].keywordsInstance;
                }

                if (yMax < triangle[i].keywordsInstance)
                {
                    yMax = triangle[i].keywordsInstance;
                }
            }

            if (yMin == yMax)
            {
                return;
            } //if

            int y0 = (int)Math.Floor(yMin);
            int y1 = (int)Math.Ceiling(yMax);

            if (y0 < 0)
            {
                y0 = 0;
            } //if

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] pixel = new byte[4];

            double[] xx = new double[3];
            double[] cc = new double[3];
            double[] ccTwo = new double[3];
            double[] ccThree = new double[3];

            int redIndex = 2;
            int greenIndex = 1;
            int blueIndex = 0;
            int alphaIndex = 3;

            int[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (y1 >= surfaceHeight)
            {
                y1 = surfaceHeight - 1;
            } //if

            for (int y = y0; y <= y1; y++)
            {
                int n = 0;

                for (int i = 0; i < 3; i++)
                {
                    ProcessSet vertex0 = triangle[i];
                    ProcessSet vertex1 = triangle[(i + 1) % 3];

                    if (IntersectEdge(y, vertex0.windowList, vertex0.keywordsInstance, vertex1.windowList, vertex1.keywordsInstance, ref xx[n]))
                    {
                        cc[n] = vertex0.log + (vertex1.log - vertex0.log) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        ccTwo[n] = vertex0.rootSession + (vertex1.rootSession - vertex0.rootSession) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        ccThree[n] = vertex0.captionAvailable + (vertex1.captionAvailable - vertex0.captionAvailable) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        n++;
                    }
                }

                if (n == 2)
                {
                    int xMinF;
                    int xMaxC;
                    int xMinIndex;
                    int xMaxIndex;

                    if (xx[0] < xx[1])
                    {
                        xMinF = (int)Math.Floor(xx[0]);
                        xMaxC = (int)Math.Ceiling(xx[1]);
                        xMinIndex = 0;
                        xMaxIndex = 1;
                    }
                    else
                    {
                        xMinF = (int)Math.Floor(xx[1]);
                        xMaxC = (int)Math.Ceiling(xx[0]);
                        xMinIndex = 1;
                        xMaxIndex = 0;
                    }

                    int x0 = xMinF;
                    int x1 = xMaxC;

                    if (x0 < 0)
                    {
                        x0 = 0;
                    }

                    if (x1 > surfaceWidth)
                    {
                        x1 = surfaceWidth;
                    }

                    double dcolor = (cc[xMaxIndex] - cc[xMinIndex]) / (xMaxC - xMinF);
                    double dcolorTwo = (ccTwo[xMaxIndex] - ccTwo[xMinIndex]) / (xMaxC - xMinF);
                    double dcolorThree = (ccThree[xMaxIndex] - ccThree[xMinIndex]) / (xMaxC - xMinF);

                    double color1 = cc[xMinIndex] + (x0 - xMinF) * dcolor;
                    double color2 = ccTwo[xMinIndex] + (x0 - xMinF) * dcolorTwo;
                    double color3 = ccThree[xMinIndex] + (x0 - xMinF) * dcolorThree;

                    for (int x = x0; x < x1; x++)
                    {
                        color1 += dcolor;
                        color2 += dcolorTwo;
                        color3 += dcolorThree;

                        pixel[redIndex] = (byte)(color1 * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(color2 * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(color3 * 255.0 + 0.5);

                        System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ProcessSet[] triangle)
        {
            double yMin = triangle[0].keywordsInstance;
            double yMax = triangle[0].keywordsInstance;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].keywordsInstance)
                {
                    yMin = triangle[i].keywordsInstance;
                }

                if (yMax < triangle[i].keywordsInstance)
                {
                    yMax = triangle[i].keywordsInstance;
                }
            }

            if (yMin == yMax)
            {
                return;
            } //if

            int y0 = (int)Math.Floor(yMin);
            int y1 = (int)Math.Ceiling(yMax);

            if (y0 < 0)
            {
                y0 = 0;
            } //if

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] pixel = new byte[4];
            double[] xx = new double[3];
            double[] cc = new double[3];
            double[] ccTwo = new double[3];
            double[] ccThree = new double[3];

            int redIndex = 0;
            int greenIndex = 1;
            int blueIndex = 2;
            int alphaIndex = 3;

            byte[][] bitmap = surface.Bitmap;

            pixel[alphaIndex] = (byte)alpha;

            if (y1 >= surfaceHeight)
            {
                y1 = surfaceHeight - 1;
            } //if

            for (int y = y0; y <= y1; y++)
            {
                int n = 0;

                for (int i = 0; i < 3; i++)
                {
                    ProcessSet vertex0 = triangle[i];
                    ProcessSet vertex1 = triangle[(i + 1) % 3];

                    if (IntersectEdge(y, vertex0.windowList, vertex0.keywordsInstance, vertex1.windowList, vertex1.keywordsInstance, ref xx[n]))
                    {
                        cc[n] = vertex0.log + (vertex1.log - vertex0.log) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        ccTwo[n] = vertex0.rootSession + (vertex1.rootSession - vertex0.rootSession) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        ccThree[n] = vertex0.captionAvailable + (vertex1.captionAvailable - vertex0.captionAvailable) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        n++;
                    }
                }

                if (n == 2)
                {
                    int xMinF;
                    int xMaxC;
                    int xMinIndex;
                    int xMaxIndex;

                    if (xx[0] < xx[1])
                    {
                        xMinF = (int)Math.Floor(xx[0]);
                        xMaxC = (int)Math.Ceiling(xx[1]);
                        xMinIndex = 0;
                        xMaxIndex = 1;
                    }
                    else
                    {
                        xMinF = (int)Math.Floor(xx[1]);
                        xMaxC = (int)Math.Ceiling(xx[0]);
                        xMinIndex = 1;
                        xMaxIndex = 0;
                    }

                    int x0 = xMinF;
                    int x1 = xMaxC;

                    if (x0 < 0)
                    {
                        x0 = 0;
                    } //if

                    if (x1 > surfaceWidth)
                    {
                        x1 = surfaceWidth;
                    } //if

                    double dcolor = (cc[xMaxIndex] - cc[xMinIndex]) / (xMaxC - xMinF);
                    double dcolorTwo = (ccTwo[xMaxIndex] - ccTwo[xMinIndex]) / (xMaxC - xMinF);
                    double dcolorThree = (ccThree[xMaxIndex] - ccThree[xMinIndex]) / (xMaxC - xMinF);

                    double color1 = cc[xMinIndex] + (x0 - xMinF) * dcolor;
                    double color2 = ccTwo[xMinIndex] + (x0 - xMinF) * dcolorTwo;
                    double color3 = ccThree[xMinIndex] + (x0 - xMinF) * dcolorThree;

                    for (int x = x0; x < x1; x++)
                    {
                        color1 += dcolor;
                        color2 += dcolorTwo;
                        color3 += dcolorThree;

                        pixel[redIndex] = (byte)(color1 * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(color2 * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(color3 * 255.0 + 0.5);

                        System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

		#endregion //TriangleShading

        #region RenderingSurface

        internal static void GeneratePath(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfMatrix invMatrix = GetInverseMatrix(shading, transform);

            if (invMatrix == null)
            {
                return;
            }

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

            if (domain.Length < 4)
            {
                return;
            }

            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double[] colorPoint = new double[2];
            double[] color;

            byte[] bitmapData = new byte[4];
            bitmapData[3] = (byte)alpha;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                int[] bitmap = intSurface.Bitmap;

                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;
                        invMatrix.TransformPoint(ref px, ref py);

                        if (px < xMin)
                        {
                            continue;
                        }

                        if (px > xMax)
                        {
                            continue;
                        }

                        if (py < yMin)
                        {
                            continue;
                        }

                        if (py > yMax)
                        {
                            continue;
                        }

                        colorPoint[0] = px;
                        colorPoint[1] = py;
                        color = shading.CalculateColor(colorPoint);
                        shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                        bitmap[y * surfaceWidth + x] = (alpha << 24) + (bitmapData[0] << 16) + (bitmapData[1] << 8) + bitmapData[2];
                    } //x
                } //y
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    byte[] bitmap = byteSurface.Bitmap;

                    for (int y = 0; y < surfaceHeight; y++)
                    {
                        for (int x = 0; x < surfaceWidth; x++)
                        {
                            double px = (double)x;
                            double py = (double)y;
                            invMatrix.TransformPoint(ref px, ref py);

                            if (px < xMin)
                            {
                                continue;
                            }

                            if (px > xMax)
                            {
                                continue;
                            }

                            if (py < yMin)
                            {
                                continue;
                            }

                            if (py > yMax)
                            {
                                continue;
                            }

                            colorPoint[0] = px;
                            colorPoint[1] = py;
                            color = shading.CalculateColor(colorPoint);
                            shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                            //copy 4 bytes from memory to bitmap
                            System.Buffer.BlockCopy(bitmapData, 0, bitmap, (y * surfaceWidth + x) * 4, 4);

                        } //x
                    } //y

                } //if
            }
        }

        internal static void ChangeTemplate(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x0 = coords.GetElementAsNumber(0);
            double y0 = coords.GetElementAsNumber(1);
            double x1 = coords.GetElementAsNumber(2);
            double y1 = coords.GetElementAsNumber(3);

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                } //if
            } //if

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double d = dx * dx + dy * dy;

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            Array bitmapArray = null;

            int alphaIndex = 0;
            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmapArray = byteSurface.Bitmap;
                }
            }

            if (bitmapArray != null)
            {
                double[] samplePoint = new double[1];
                double[] color;
                byte[] colors = new byte[colorTableSize * 4];
                byte[] bitmapData = new byte[3];

                for (int i = 0; i < colorTableSize; i++)
                {
                    samplePoint[0] = (d1 - d0) * i / (double)colorTableSize + d0;
                    color = shading.CalculateColor(samplePoint);

                    shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                    colors[4 * i + alphaIndex] = (byte)alpha;
                    colors[4 * i + redIndex] = bitmapData[0];
                    colors[4 * i + greenIndex] = bitmapData[1];
                    colors[4 * i + blueIndex] = bitmapData[2];
                } //for

                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;
                        inverseTransform.TransformPoint(ref px, ref py);

                        int i = (int)((((px - x0) * dx + (py - y0) * dy) / d) * 255.0);

                        if (i < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            } //if

                            i = 0;
                        } //if
                        else if (i >= colorTableSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            i = colorTableSize - 1;
                        }

                        //copy 4 bytes from memory to bitmap
                        System.Buffer.BlockCopy(colors, i * 4, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                    } //x
                } //y

            } //if
        }

        internal static void DetachConnection(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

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

            double d0 = 0;
            double d1 = 1;

            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

            if (domain != null)
            {
                if (domain.Length > 1)
                {
                    d0 = domain.GetElementAsNumber(0);
                    d1 = domain.GetElementAsNumber(1);
                }
            }

            double c = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            PdfMatrix inverseTransform = new PdfMatrix(transform);
            inverseTransform.Invert();

            bool endInsideStart = false;

            if (r0 > r1)
            {
                int distanceTemp = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

                if (distanceTemp < r0 - r1)
                {
                    endInsideStart = true;
                }
            }

            Array bitmapArray = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;
            

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;

            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmapArray = byteSurface.Bitmap;
                }
            }

            if (bitmapArray != null)
            {
                double[] samplePoint = new double[1];
                double[] color;
                byte[] colors = new byte[colorTableSize * 4];
                byte[] bitmapData = new byte[3];

                for (int i = 0; i < colorTableSize; i++)
                {
                    samplePoint[0] = (d1 - d0) * i / (double)colorTableSize + d0;
                    color = shading.CalculateColor(samplePoint);

                    shading.ColorSpace.ConvertToRgb(color, 0, bitmapData, 0, conversionMode);

                    colors[4 * i + alphaIndex] = (byte)alpha;
                    colors[4 * i + redIndex] = bitmapData[0];
                    colors[4 * i + greenIndex] = bitmapData[1];
                    colors[4 * i + blueIndex] = bitmapData[2];
                } //for

                for (int y = 0; y < surfaceHeight; y++)
                {
                    for (int x = 0; x < surfaceWidth; x++)
                    {
                        double px = (double)x;
                        double py = (double)y;
                        inverseTransform.TransformPoint(ref px, ref py);

                        double b = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
                        double a = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

                        double t;

                        if (c == 0)
                        {
                            //linear function
                            t = -a / b;
                        } //if
                        else
                        {
                            double d = b * b - 4 * c * a;

                            if (d < 0)
                            {
                                continue; // no intersection
                            } //if

                            double sqrt = Math.Sqrt(d);

                            double tLow;
                            double tHigh;

                            if (c > 0)
                            {
                                tLow = (-b - sqrt) / (2 * c);
                                tHigh = (-b + sqrt) / (2 * c);
                            } //if
                            else
                            {
                                tHigh = (-b - sqrt) / (2 * c);
                                tLow = (-b + sqrt) / (2 * c);
                            } //else

                            if (endInsideStart)
                            {
                                if (tLow < 0.0 && !shading.Extend[0])
                                {
                                    t = tHigh;
                                } //if
                                else
                                {
                                    t = tLow;
                                } //else
                            } //if
                            else
                            {
                                if (tHigh > 1.0 && !shading.Extend[1])
                                {
                                    t = tLow;
                                } //if
                                else
                                {
                                    t = tHigh;
                                } //else
                            }

                            if (r0 + t * (r1 - r0) < 0.0)
                            {
                                continue; // radius is negative: no reflection
                            }
                        }

                        int i = (int)(t * 255.0);

                        if (i < 0)
                        {
                            if (!shading.Extend[0])
                            {
                                continue;
                            } //if

                            i = 0;
                        } //if

                        if (i >= colorTableSize)
                        {
                            if (!shading.Extend[1])
                            {
                                continue;
                            }

                            i = colorTableSize - 1;
                        }

                        //copy 4 bytes from memory to bitmap
                        System.Buffer.BlockCopy(colors, i * 4, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                    } //x
                } //y
            } //if
        }

        internal static void GenerateDrive(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            ProcessSet[] vertices = new ProcessSet[3] { new ProcessSet(), new ProcessSet(), new ProcessSet() };

            OptionsDesigner meshReader = new OptionsDesigner();

            if (!meshReader.CleanPartition(shading))
            {
                return;
            }

            while (!meshReader.ProcessStream)
            {
                ProcessSet nextVertex = new ProcessSet();

                int flag = meshReader.ToggleImage(nextVertex, transform, conversionMode);

                if (flag == 0)
                {
                    vertices[0] = nextVertex;

                    for (int i = 1; i < 3; i++)
                    {
                        meshReader.ToggleImage(vertices[i], transform, conversionMode);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        vertices[0] = vertices[1];
                    }

                    vertices[1] = vertices[2];
                    vertices[2] = nextVertex;
                }

                FillTriangle(surface, alpha, vertices);
            }
        }

        internal static void DisableTeltanex(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionMode)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }

            OptionsDesigner meshReader = new OptionsDesigner();

            if (!meshReader.CleanPartition(shading))
            {
                return;
            }

            ProcessSet[] vertices = new ProcessSet[verticesPerRow * 2];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new ProcessSet();
            }

            if (!meshReader.SplitFunction(vertices, 0, verticesPerRow, transform, conversionMode))
            {
                return;
            }

            int buf = 0;

            while (true)
            {
                int ind = buf * verticesPerRow;
                int indPrev = (1 - buf) * verticesPerRow;

                if (!meshReader.SplitFunction(vertices, indPrev, verticesPerRow, transform, conversionMode))
                {
                    return;
                }

                ProcessSet[] vertices1 = new ProcessSet[3];
                for (int i = 1; i < verticesPerRow; i++)
                {
                    vertices1[0] = vertices[ind + i];
                    vertices1[1] = vertices[indPrev + i - 1];
                    vertices1[2] = vertices[ind + i - 1];
                    FillTriangle(surface, alpha, vertices1);

                    vertices1[2] = vertices[indPrev + i];
                    FillTriangle(surface, alpha, vertices1);
                } //for

                buf = 1 - buf;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, ProcessSet[] triangle)
        {
            double yMin = triangle[0].keywordsInstance;
            double yMax = triangle[0].keywordsInstance;

            for (int i = 1; i < 3; i++)
            {
                if (yMin > triangle[i].keywordsInstance)
                {
                    yMin = triangle[i].keywordsInstance;
                }

                if (yMax < triangle[i].keywordsInstance)
                {
                    yMax = triangle[i].keywordsInstance;
                }
            }

            if (yMin == yMax)
            {
                return;
            } //if

            int y0 = (int)Math.Floor(yMin);
            int y1 = (int)Math.Ceiling(yMax);

            if (y0 < 0)
            {
                y0 = 0;
            } //if

            int surfaceWidth = surface.Width;
            int surfaceHeight = surface.Height;

            byte[] pixel = new byte[4];

            double[] xx = new double[3];
            double[] cc = new double[3];
            double[] ccTwo = new double[3];
            double[] ccThree = new double[3];

            Array bitmapArray = null;

            int redIndex = 0;
            int greenIndex = 0;
            int blueIndex = 0;
            int alphaIndex = 0;

            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

            if (intSurface != null)
            {
                bitmapArray = intSurface.Bitmap;

                alphaIndex = 3;
                redIndex = 2;
                greenIndex = 1;
                blueIndex = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

                if (byteSurface != null)
                {
                    redIndex = 0;
                    greenIndex = 1;
                    blueIndex = 2;
                    alphaIndex = 3;

                    bitmapArray = byteSurface.Bitmap;
                }
            }

            pixel[alphaIndex] = (byte)alpha;

            if (y1 >= surfaceHeight)
            {
                y1 = surfaceHeight - 1;
            } //if

            for (int y = y0; y <= y1; y++)
            {
                int n = 0;

                for (int i = 0; i < 3; i++)
                {
                    ProcessSet vertex0 = triangle[i];
                    ProcessSet vertex1 = triangle[(i + 1) % 3];

                    if (IntersectEdge(y, vertex0.windowList, vertex0.keywordsInstance, vertex1.windowList, vertex1.keywordsInstance, ref xx[n]))
                    {
                        cc[n] = vertex0.log + (vertex1.log - vertex0.log) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        ccTwo[n] = vertex0.rootSession + (vertex1.rootSession - vertex0.rootSession) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        ccThree[n] = vertex0.captionAvailable + (vertex1.captionAvailable - vertex0.captionAvailable) *
                                    (y - vertex0.keywordsInstance) / (vertex1.keywordsInstance - vertex0.keywordsInstance);

                        n++;
                    }
                }

                if (n == 2)
                {
                    int xMinF;
                    int xMaxC;
                    int xMinIndex;
                    int xMaxIndex;

                    if (xx[0] < xx[1])
                    {
                        xMinF = (int)Math.Floor(xx[0]);
                        xMaxC = (int)Math.Ceiling(xx[1]);
                        xMinIndex = 0;
                        xMaxIndex = 1;
                    }
                    else
                    {
                        xMinF = (int)Math.Floor(xx[1]);
                        xMaxC = (int)Math.Ceiling(xx[0]);
                        xMinIndex = 1;
                        xMaxIndex = 0;
                    }

                    int x0 = xMinF;
                    int x1 = xMaxC;

                    if (x0 < 0)
                    {
                        x0 = 0;
                    }

                    if (x1 > surfaceWidth)
                    {
                        x1 = surfaceWidth;
                    }

                    double dcolor = (cc[xMaxIndex] - cc[xMinIndex]) / (xMaxC - xMinF);
                    double dcolorTwo = (ccTwo[xMaxIndex] - ccTwo[xMinIndex]) / (xMaxC - xMinF);
                    double dcolorThree = (ccThree[xMaxIndex] - ccThree[xMinIndex]) / (xMaxC - xMinF);

                    double color1 = cc[xMinIndex] + (x0 - xMinF) * dcolor;
                    double color2 = ccTwo[xMinIndex] + (x0 - xMinF) * dcolorTwo;
                    double color3 = ccThree[xMinIndex] + (x0 - xMinF) * dcolorThree;

                    for (int x = x0; x < x1; x++)
                    {
                        color1 += dcolor;
                        color2 += dcolorTwo;
                        color3 += dcolorThree;

                        pixel[redIndex] = (byte)(color1 * 255.0 + 0.5);
                        pixel[greenIndex] = (byte)(color2 * 255.0 + 0.5);
                        pixel[blueIndex] = (byte)(color3 * 255.0 + 0.5);

                        System.Buffer.BlockCopy(pixel, 0, bitmapArray, (y * surfaceWidth + x) * 4, 4);
                    }
                }
            }
        }

        #endregion //RenderingSurface
    }
}
