using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Runtime.CompilerServices; 

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class TreeNodeDictionary
    {
 

        /// <summary>
        /// Size of the colour lookup table used by the axial and radial shadings. Palette buffers
        /// are 4 * 256 = 1024 bytes.
        /// </summary>
        internal const int lineMap = 256;

        /// <summary>
        /// Strip-surface form of the function-based shading. Each row of the bitmap is a separate
        /// array, indexed as [row][column].
        /// </summary>
        internal static void SaveMethod(GraphicShading updateMenus, PdfStripRenderingSurface<int> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            PdfMatrix pdfMatrix2 = TreeNodeDictionary.CloneDialog(updateMenus, index);
            if (pdfMatrix2 == null)
            {
                return;
            }
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            int width = ((PdfRenderingSurface)flagQueue).Width;
            int height = ((PdfRenderingSurface)flagQueue).Height;
            double[] array = new double[2];
            byte[] array2 = new byte[4];
            array2[3] = (byte)pdfMatrix;
            int[][] bitmap = flagQueue.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double num = (double)j;
                    double num2 = (double)i;
                    pdfMatrix2.TransformPoint(ref num, ref num2);
                    if (num >= elementAsNumber && num <= elementAsNumber2 && num2 >= elementAsNumber3 && num2 <= elementAsNumber4)
                    {
                        array[0] = num;
                        array[1] = num2;
                        double[] color = updateMenus.CalculateColor(array);
                        updateMenus.ColorSpace.ConvertToRgb(color, 0, array2, 0, resultsDialog);
                        // Same 0xAARRGGBB packing as the single-buffer int surface.
                        bitmap[i][j] = (int)((pdfMatrix << 24) + (int)array2[0] * 65536 + (int)array2[1] * 256 + (int)array2[2]);
                    }
                }
            }
        }

        internal static void SaveMethod(GraphicShading updateMenus, PdfStripRenderingSurface<byte> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            PdfMatrix pdfMatrix2 = TreeNodeDictionary.CloneDialog(updateMenus, index);
            if (pdfMatrix2 == null)
            {
                return;
            }
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            int width = flagQueue.Width;
            int height = flagQueue.Height;
            double[] array = new double[2];
            byte[] array2 = new byte[4]
            {
                0,
                0,
                0,
                (byte)pdfMatrix
            };
            byte[][] bitmap = flagQueue.Bitmap;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    double num = (double)j;
                    double num2 = (double)i;
                    pdfMatrix2.TransformPoint(ref num, ref num2);
                    if (num >= elementAsNumber && num <= elementAsNumber2 && num2 >= elementAsNumber3 && num2 <= elementAsNumber4)
                    {
                        array[0] = num;
                        array[1] = num2;
                        double[] color = updateMenus.CalculateColor(array);
                        updateMenus.ColorSpace.ConvertToRgb(color, 0, array2, 0, resultsDialog);
                        // The byte strip keeps R, G, B, A order, exactly as ConvertToRgb left
                        // them, with alpha in the last byte.
                        Buffer.BlockCopy(array2, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Strip-surface form of the axial shading, which gives the same result as the
        /// single-buffer method.
        /// </summary>
        internal static void DisableForm(GraphicShading updateMenus, PdfStripRenderingSurface<int> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            double num = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = updateMenus.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = ((PdfRenderingSurface)flagQueue).Width;
            int height = ((PdfRenderingSurface)flagQueue).Height;
            double num3 = elementAsNumber3 - elementAsNumber;
            double num4 = elementAsNumber4 - elementAsNumber2;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix2 = new PdfMatrix(index);
            pdfMatrix2.Invert();
            int[][] bitmap = flagQueue.Bitmap;
            // Offsets 3, 2, 1, 0 store B, G, R, A in memory, which reads back as 0xAARRGGBB on a
            // little-endian machine.
            int num6 = 3;
            int num7 = 2;
            int num8 = 1;
            int num9 = 0;
            double[] array = new double[1];
            byte[] array2 = new byte[1024];
            byte[] array3 = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                array[0] = (num2 - num) * (double)i / 256.0 + num;
                double[] color = updateMenus.CalculateColor(array);
                updateMenus.ColorSpace.ConvertToRgb(color, 0, array3, 0, resultsDialog);
                array2[4 * i + num6] = (byte)pdfMatrix;
                array2[4 * i + num7] = array3[0];
                array2[4 * i + num8] = array3[1];
                array2[4 * i + num9] = array3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double num10 = (double)k;
                    double num11 = (double)j;
                    pdfMatrix2.TransformPoint(ref num10, ref num11);
                    // Projection onto the axis, scaled so the axis start maps to 0 and its end to
                    // 255.
                    int num12 = (int)(((num10 - elementAsNumber) * num3 + (num11 - elementAsNumber2) * num4) / num5 * 255.0);
                    if (num12 < 0)
                    {
                        if (!updateMenus.Extend[0])
                        {
                            continue;
                        }
                        num12 = 0;
                    }
                    else if (num12 >= 256)
                    {
                        if (!updateMenus.Extend[1])
                        {
                            continue;
                        }
                        num12 = 255;
                    }
                    // Copies raw palette bytes into the int row, with the offset counted in bytes.
                    Buffer.BlockCopy(array2, num12 * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip form of the axial shading, using R, G, B, A byte order.
        /// </summary>
        internal static void DisableForm(GraphicShading updateMenus, PdfStripRenderingSurface<byte> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            double num = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = updateMenus.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = flagQueue.Width;
            int height = flagQueue.Height;
            double num3 = elementAsNumber3 - elementAsNumber;
            double num4 = elementAsNumber4 - elementAsNumber2;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix2 = new PdfMatrix(index);
            pdfMatrix2.Invert();
            int num6 = 0;
            int num7 = 1;
            int num8 = 2;
            int num9 = 3;
            byte[][] bitmap = flagQueue.Bitmap;
            double[] array = new double[1];
            byte[] array2 = new byte[1024];
            byte[] array3 = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                array[0] = (num2 - num) * (double)i / 256.0 + num;
                double[] color = updateMenus.CalculateColor(array);
                updateMenus.ColorSpace.ConvertToRgb(color, 0, array3, 0, resultsDialog);
                array2[4 * i + num9] = (byte)pdfMatrix;
                array2[4 * i + num6] = array3[0];
                array2[4 * i + num7] = array3[1];
                array2[4 * i + num8] = array3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double num10 = (double)k;
                    double num11 = (double)j;
                    pdfMatrix2.TransformPoint(ref num10, ref num11);
                    int num12 = (int)(((num10 - elementAsNumber) * num3 + (num11 - elementAsNumber2) * num4) / num5 * 255.0);
                    if (num12 < 0)
                    {
                        if (!updateMenus.Extend[0])
                        {
                            continue;
                        }
                        num12 = 0;
                    }
                    else if (num12 >= 256)
                    {
                        if (!updateMenus.Extend[1])
                        {
                            continue;
                        }
                        num12 = 255;
                    }
                    Buffer.BlockCopy(array2, num12 * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Strip-surface form of the radial shading. Its root selection gives the same choices as
        /// the single-buffer method.
        /// </summary>
        internal static void RebuildNode(GraphicShading updateMenus, PdfStripRenderingSurface<int> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 6)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            double elementAsNumber5 = pdfCosArray.GetElementAsNumber(4);
            double elementAsNumber6 = pdfCosArray.GetElementAsNumber(5);
            double num = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = updateMenus.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            // Quadratic coefficient A from the circle centres and radii. Zero switches to the
            // linear solution.
            double num3 = (elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5) - (elementAsNumber3 - elementAsNumber6) * (elementAsNumber3 - elementAsNumber6);
            int width = ((PdfRenderingSurface)flagQueue).Width;
            int height = ((PdfRenderingSurface)flagQueue).Height;
            PdfMatrix pdfMatrix2 = new PdfMatrix(index);
            pdfMatrix2.Invert();
            bool flag = false;
            // True when the start circle encloses the end circle, which reverses the preference
            // between the two roots.
            if (elementAsNumber3 > elementAsNumber6 && (int)Math.Sqrt((elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5)) < elementAsNumber3 - elementAsNumber6)
            {
                flag = true;
            }
            int num4 = 2;
            int num5 = 1;
            int num6 = 0;
            int num7 = 3;
            int[][] bitmap = flagQueue.Bitmap;
            double[] array = new double[1];
            byte[] array2 = new byte[1024];
            byte[] array3 = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                array[0] = (num2 - num) * (double)i / 256.0 + num;
                double[] color = updateMenus.CalculateColor(array);
                updateMenus.ColorSpace.ConvertToRgb(color, 0, array3, 0, resultsDialog);
                array2[4 * i + num7] = (byte)pdfMatrix;
                array2[4 * i + num4] = array3[0];
                array2[4 * i + num5] = array3[1];
                array2[4 * i + num6] = array3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double n = (double)k;
                    double n2 = (double)j;
                    pdfMatrix2.TransformPoint(ref n, ref n2);
                    // B and C depend on the pixel. Together with A, they describe the circle
                    // through this pixel.
                    double num8 = -2.0 * ((n - elementAsNumber) * (elementAsNumber4 - elementAsNumber) + (n2 - elementAsNumber2) * (elementAsNumber5 - elementAsNumber2) + elementAsNumber3 * (elementAsNumber6 - elementAsNumber3));
                    double num9 = (n - elementAsNumber) * (n - elementAsNumber) + (n2 - elementAsNumber2) * (n2 - elementAsNumber2) - elementAsNumber3 * elementAsNumber3;
                    double num10;
                    if (num3 == 0.0)
                    {
                        num10 = (0.0 - num9) / num8;
                    }
                    else
                    {
                        double num11 = num8 * num8 - 4.0 * num3 * num9;
                        if (num11 < 0.0)
                        {
                            continue;
                        }
                        double num12 = Math.Sqrt(num11);
                        double num13;
                        double num14;
                        if (num3 > 0.0)
                        {
                            num13 = (0.0 - num8 - num12) / (2.0 * num3);
                            num14 = (0.0 - num8 + num12) / (2.0 * num3);
                        }
                        else
                        {
                            num14 = (0.0 - num8 - num12) / (2.0 * num3);
                            num13 = (0.0 - num8 + num12) / (2.0 * num3);
                        }
                        // Prefer the larger root, except when it falls outside the range and
                        // extension is off, or when the start circle encloses the end circle.
                        if (flag)
                        {
                            if (num13 < 0.0 && !updateMenus.Extend[0])
                            {
                                num10 = num14;
                            }
                            else
                            {
                                num10 = num13;
                            }
                        }
                        else if (num14 > 1.0 && !updateMenus.Extend[1])
                        {
                            num10 = num13;
                        }
                        else
                        {
                            num10 = num14;
                        }
                        // Rejects a t whose circle would have a negative radius.
                        if (elementAsNumber3 + num10 * (elementAsNumber6 - elementAsNumber3) < 0.0)
                        {
                            continue;
                        }
                    }
                    int num15 = (int)(num10 * 255.0);
                    if (num15 < 0)
                    {
                        if (!updateMenus.Extend[0])
                        {
                            continue;
                        }
                        num15 = 0;
                    }
                    if (num15 >= 256)
                    {
                        if (!updateMenus.Extend[1])
                        {
                            continue;
                        }
                        num15 = 255;
                    }
                    Buffer.BlockCopy(array2, num15 * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip form of the radial shading, using R, G, B, A byte order.
        /// </summary>
        internal static void RebuildNode(GraphicShading updateMenus, PdfStripRenderingSurface<byte> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Coords] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length < 6)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            double elementAsNumber5 = pdfCosArray.GetElementAsNumber(4);
            double elementAsNumber6 = pdfCosArray.GetElementAsNumber(5);
            double num = 0.0;
            double num2 = 1.0;
            PdfCosArray pdfCosArray2 = updateMenus.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            double num3 = (elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5) - (elementAsNumber3 - elementAsNumber6) * (elementAsNumber3 - elementAsNumber6);
            int width = flagQueue.Width;
            int height = flagQueue.Height;
            PdfMatrix pdfMatrix2 = new PdfMatrix(index);
            pdfMatrix2.Invert();
            bool flag = false;
            if (elementAsNumber3 > elementAsNumber6 && (int)Math.Sqrt((elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5)) < elementAsNumber3 - elementAsNumber6)
            {
                flag = true;
            }
            int num4 = 0;
            int num5 = 1;
            int num6 = 2;
            int num7 = 3;
            byte[][] bitmap = flagQueue.Bitmap;
            double[] array = new double[1];
            byte[] array2 = new byte[1024];
            byte[] array3 = new byte[3];
            for (int i = 0; i < 256; i++)
            {
                array[0] = (num2 - num) * (double)i / 256.0 + num;
                double[] color = updateMenus.CalculateColor(array);
                updateMenus.ColorSpace.ConvertToRgb(color, 0, array3, 0, resultsDialog);
                array2[4 * i + num7] = (byte)pdfMatrix;
                array2[4 * i + num4] = array3[0];
                array2[4 * i + num5] = array3[1];
                array2[4 * i + num6] = array3[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double n = (double)k;
                    double n2 = (double)j;
                    pdfMatrix2.TransformPoint(ref n, ref n2);
                    double num8 = -2.0 * ((n - elementAsNumber) * (elementAsNumber4 - elementAsNumber) + (n2 - elementAsNumber2) * (elementAsNumber5 - elementAsNumber2) + elementAsNumber3 * (elementAsNumber6 - elementAsNumber3));
                    double num9 = (n - elementAsNumber) * (n - elementAsNumber) + (n2 - elementAsNumber2) * (n2 - elementAsNumber2) - elementAsNumber3 * elementAsNumber3;
                    double num10;
                    if (num3 == 0.0)
                    {
                        num10 = (0.0 - num9) / num8;
                    }
                    else
                    {
                        double num11 = num8 * num8 - 4.0 * num3 * num9;
                        if (num11 < 0.0)
                        {
                            continue;
                        }
                        double num12 = Math.Sqrt(num11);
                        double num13;
                        double num14;
                        if (num3 > 0.0)
                        {
                            num13 = (0.0 - num8 - num12) / (2.0 * num3);
                            num14 = (0.0 - num8 + num12) / (2.0 * num3);
                        }
                        else
                        {
                            num14 = (0.0 - num8 - num12) / (2.0 * num3);
                            num13 = (0.0 - num8 + num12) / (2.0 * num3);
                        }
                        if (flag)
                        {
                            if (num13 < 0.0 && !updateMenus.Extend[0])
                            {
                                num10 = num14;
                            }
                            else
                            {
                                num10 = num13;
                            }
                        }
                        else if (num14 > 1.0 && !updateMenus.Extend[1])
                        {
                            num10 = num13;
                        }
                        else
                        {
                            num10 = num14;
                        }
                        if (elementAsNumber3 + num10 * (elementAsNumber6 - elementAsNumber3) < 0.0)
                        {
                            continue;
                        }
                    }
                    int num15 = (int)(num10 * 255.0);
                    if (num15 < 0)
                    {
                        if (!updateMenus.Extend[0])
                        {
                            continue;
                        }
                        num15 = 0;
                    }
                    if (num15 >= 256)
                    {
                        if (!updateMenus.Extend[1])
                        {
                            continue;
                        }
                        num15 = 255;
                    }
                    Buffer.BlockCopy(array2, num15 * 4, bitmap[j], k * 4, 4);
                }
            }
        }

        /// <summary>
        /// Strip-surface form of the free-form mesh. The flag handling matches the single-buffer
        /// method.
        /// </summary>
        internal static void NavigateBitmap(GraphicShading flagQueue, PdfStripRenderingSurface<int> index, PdfMatrix updateMenus, int pdfMatrix, int resultsDialog)
        {
            DatabaseQueue databaseQueue = new DatabaseQueue();
            if (!databaseQueue.ToggleCommand(flagQueue))
            {
                return;
            }
            MenuInfo[] array = new MenuInfo[3]
            {
                new MenuInfo(),
                new MenuInfo(),
                new MenuInfo()
            };
            while (!databaseQueue.JoinAspect)
            {
                MenuInfo menuInfo = new MenuInfo();
                int num = databaseQueue.DisableDisk(menuInfo, updateMenus, resultsDialog);
                switch (num)
                {
                    // Flag 0 starts a new triangle, and the next two reads fill slots 1 and 2 in
                    // place.
                    case 0:
                        {
                            array[0] = menuInfo;
                            for (int j = 1; j < 3; j++)
                            {
                                databaseQueue.DisableDisk(array[j], updateMenus, resultsDialog);
                            }
                            break;
                        }
                    case 1:
                        array[0] = array[1];
                        array[1] = array[2];
                        array[2] = menuInfo;
                        break;
                    // Keeps slot 0 and drops the middle vertex, so the triangle fans around slot
                    // 0.
                    default:
                        {
                            array[1] = array[2];
                            array[2] = menuInfo;
                            break;
                        }
                }
                TreeNodeDictionary.DisconnectDevice(index, pdfMatrix, array);
            }
        }

        internal static void NavigateBitmap(GraphicShading flagQueue, PdfStripRenderingSurface<byte> index, PdfMatrix updateMenus, int pdfMatrix, int resultsDialog)
        {
            DatabaseQueue databaseQueue = new DatabaseQueue();
            if (!databaseQueue.ToggleCommand(flagQueue))
            {
                return;
            }
            MenuInfo[] array = new MenuInfo[3]
            {
                new MenuInfo(),
                new MenuInfo(),
                new MenuInfo()
            };
            while (!databaseQueue.JoinAspect)
            {
                MenuInfo menuInfo = new MenuInfo();
                int num = databaseQueue.DisableDisk(menuInfo, updateMenus, resultsDialog);
                switch (num)
                {
                    case 0:
                        {
                            array[0] = menuInfo;
                            for (int j = 1; j < 3; j++)
                            {
                                databaseQueue.DisableDisk(array[j], updateMenus, resultsDialog);
                            }
                            break;
                        }
                    case 1:
                        array[0] = array[1];
                        array[1] = array[2];
                        array[2] = menuInfo;
                        break;
                    default:
                        {
                            array[1] = array[2];
                            array[2] = menuInfo;
                            break;
                        }
                }
                TreeNodeDictionary.DisconnectDevice(index, pdfMatrix, array);
            }
        }

        /// <summary>
        /// Strip-surface form of the lattice mesh. Two rows alternate in one buffer of 2 *
        /// VerticesPerRow slots.
        /// </summary>
        internal static void DisconnectQueue(GraphicShading updateMenus, PdfStripRenderingSurface<int> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            int num = (int)updateMenus.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            // The upper limit keeps num * 2 from overflowing int.
            if (num < 2 || num > int.MaxValue / 2)
            {
                return;
            }
            DatabaseQueue databaseQueue = new DatabaseQueue();
            if (!databaseQueue.ToggleCommand(updateMenus))
            {
                return;
            }
            MenuInfo[] array = new MenuInfo[num * 2];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new MenuInfo();
            }
            if (!databaseQueue.ChangeStub(array, 0, num, index, resultsDialog))
            {
                return;
            }
            int num2 = 0;
            while (true)
            {
                int num3 = num2 * num;
                // num4 is the half that is not being painted, and it receives the next row.
                int num4 = (1 - num2) * num;
                if (!databaseQueue.ChangeStub(array, num4, num, index, resultsDialog))
                {
                    break;
                }
                MenuInfo[] array2 = new MenuInfo[3];
                for (int j = 1; j < num; j++)
                {
                    array2[0] = array[num3 + j];
                    array2[1] = array[num4 + j - 1];
                    array2[2] = array[num3 + j - 1];
                    TreeNodeDictionary.DisconnectDevice(flagQueue, pdfMatrix, array2);
                    array2[2] = array[num4 + j];
                    TreeNodeDictionary.DisconnectDevice(flagQueue, pdfMatrix, array2);
                }
                num2 = 1 - num2;
            }
        }

        internal static void DisconnectQueue(GraphicShading updateMenus, PdfStripRenderingSurface<byte> flagQueue, PdfMatrix index, int pdfMatrix, int resultsDialog)
        {
            int num = (int)updateMenus.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (num < 2 || num > int.MaxValue / 2)
            {
                return;
            }
            DatabaseQueue databaseQueue = new DatabaseQueue();
            if (!databaseQueue.ToggleCommand(updateMenus))
            {
                return;
            }
            MenuInfo[] array = new MenuInfo[num * 2];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new MenuInfo();
            }
            if (!databaseQueue.ChangeStub(array, 0, num, index, resultsDialog))
            {
                return;
            }
            int num2 = 0;
            while (true)
            {
                int num3 = num2 * num;
                int num4 = (1 - num2) * num;
                if (!databaseQueue.ChangeStub(array, num4, num, index, resultsDialog))
                {
                    break;
                }
                MenuInfo[] array2 = new MenuInfo[3];
                for (int j = 1; j < num; j++)
                {
                    array2[0] = array[num3 + j];
                    array2[1] = array[num4 + j - 1];
                    array2[2] = array[num3 + j - 1];
                    TreeNodeDictionary.DisconnectDevice(flagQueue, pdfMatrix, array2);
                    array2[2] = array[num4 + j];
                    TreeNodeDictionary.DisconnectDevice(flagQueue, pdfMatrix, array2);
                }
                num2 = 1 - num2;
            }
        }

        /// <summary>
        /// Strip form of the triangle fill. Each row index j selects its own row array.
        /// </summary>
        private static void DisconnectDevice(PdfStripRenderingSurface<int> lineMap, int nextSession, MenuInfo[] nextAddress)
        {
            double num = nextAddress[0].nextSession;
            double num2 = nextAddress[0].nextSession;
            for (int i = 1; i < 3; i++)
            {
                if (num > nextAddress[i].nextSession)
                {
                    num = nextAddress[i].nextSession;
                }
                if (num2 < nextAddress[i].nextSession)
                {
                    num2 = nextAddress[i].nextSession;
                }
            }
            if (num == num2)
            {
                return;
            }
            int num3 = (int)Math.Floor(num);
            int num4 = (int)Math.Ceiling(num2);
            if (num3 < 0)
            {
                num3 = 0;
            }
            int width = ((PdfRenderingSurface)lineMap).Width;
            int height = ((PdfRenderingSurface)lineMap).Height;
            byte[] array = new byte[4];
            double[] array2 = new double[3];
            double[] array3 = new double[3];
            double[] array4 = new double[3];
            double[] array5 = new double[3];
            int num5 = 2;
            int num6 = 1;
            int num7 = 0;
            int num8 = 3;
            int[][] bitmap = lineMap.Bitmap;
            array[num8] = (byte)nextSession;
            if (num4 >= height)
            {
                num4 = height - 1;
            }
            for (int j = num3; j <= num4; j++)
            {
                int num9 = 0;
                for (int k = 0; k < 3; k++)
                {
                    MenuInfo menuInfo = nextAddress[k];
                    MenuInfo menuInfo2 = nextAddress[(k + 1) % 3];
                    // Collects the crossings of this row with the triangle's edges, along with the
                    // colours interpolated along each edge.
                    if (TreeNodeDictionary.SplitCommand(j, menuInfo.lineMap, menuInfo.nextSession, menuInfo2.lineMap, menuInfo2.nextSession, ref array2[num9]))
                    {
                        array3[num9] = menuInfo.nextAddress + (menuInfo2.nextAddress - menuInfo.nextAddress) * (j - menuInfo.nextSession) / (menuInfo2.nextSession - menuInfo.nextSession);
                        array4[num9] = menuInfo.rootOutput + (menuInfo2.rootOutput - menuInfo.rootOutput) * (j - menuInfo.nextSession) / (menuInfo2.nextSession - menuInfo.nextSession);
                        array5[num9] = menuInfo.querySet + (menuInfo2.querySet - menuInfo.querySet) * (j - menuInfo.nextSession) / (menuInfo2.nextSession - menuInfo.nextSession);
                        num9++;
                    }
                }
                // A row is painted only when it has exactly two crossings.
                if (num9 != 2)
                {
                    continue;
                }
                int num10;
                int num11;
                int num12;
                int num13;
                if (array2[0] < array2[1])
                {
                    num10 = (int)Math.Floor(array2[0]);
                    num11 = (int)Math.Ceiling(array2[1]);
                    num12 = 0;
                    num13 = 1;
                }
                else
                {
                    num10 = (int)Math.Floor(array2[1]);
                    num11 = (int)Math.Ceiling(array2[0]);
                    num12 = 1;
                    num13 = 0;
                }
                int num14 = num10;
                int num15 = num11;
                if (num14 < 0)
                {
                    num14 = 0;
                }
                // The right end is clamped to the width, and the column loop stops before it, so
                // no write goes past the row.
                if (num15 > width)
                {
                    num15 = width;
                }
                double num16 = (array3[num13] - array3[num12]) / (double)(num11 - num10);
                double num17 = (array4[num13] - array4[num12]) / (double)(num11 - num10);
                double num18 = (array5[num13] - array5[num12]) / (double)(num11 - num10);
                double num19 = array3[num12] + (double)(num14 - num10) * num16;
                double num20 = array4[num12] + (double)(num14 - num10) * num17;
                double num21 = array5[num12] + (double)(num14 - num10) * num18;
                for (int l = num14; l < num15; l++)
                {
                    num19 += num16;
                    num20 += num17;
                    num21 += num18;
                    array[num5] = (byte)(num19 * 255.0 + 0.5);
                    array[num6] = (byte)(num20 * 255.0 + 0.5);
                    array[num7] = (byte)(num21 * 255.0 + 0.5);
                    Buffer.BlockCopy(array, 0, bitmap[j], l * 4, 4);
                }
            }
        }

        /// <summary>
        /// Byte strip form of the triangle fill, using R, G, B, A byte order.
        /// </summary>
        private static void DisconnectDevice(PdfStripRenderingSurface<byte> lineMap, int nextSession, MenuInfo[] nextAddress)
        {
            double num = nextAddress[0].nextSession;
            double num2 = nextAddress[0].nextSession;
            for (int i = 1; i < 3; i++)
            {
                if (num > nextAddress[i].nextSession)
                {
                    num = nextAddress[i].nextSession;
                }
                if (num2 < nextAddress[i].nextSession)
                {
                    num2 = nextAddress[i].nextSession;
                }
            }
            if (num == num2)
            {
                return;
            }
            int num3 = (int)Math.Floor(num);
            int num4 = (int)Math.Ceiling(num2);
            if (num3 < 0)
            {
                num3 = 0;
            }
            int width = ((PdfRenderingSurface)lineMap).Width;
            int height = ((PdfRenderingSurface)lineMap).Height;
            byte[] array = new byte[4];
            double[] array2 = new double[3];
            double[] array3 = new double[3];
            double[] array4 = new double[3];
            double[] array5 = new double[3];
            int num5 = 0;
            int num6 = 1;
            int num7 = 2;
            int num8 = 3;
            byte[][] bitmap = lineMap.Bitmap;
            array[num8] = (byte)nextSession;
            if (num4 >= height)
            {
                num4 = height - 1;
            }
            for (int j = num3; j <= num4; j++)
            {
                int num9 = 0;
                for (int k = 0; k < 3; k++)
                {
                    MenuInfo menuInfo = nextAddress[k];
                    MenuInfo menuInfo2 = nextAddress[(k + 1) % 3];
                    if (TreeNodeDictionary.SplitCommand(j, menuInfo.lineMap, menuInfo.nextSession, menuInfo2.lineMap, menuInfo2.nextSession, ref array2[num9]))
                    {
                        array3[num9] = menuInfo.nextAddress + (menuInfo2.nextAddress - menuInfo.nextAddress) * (j - menuInfo.nextSession) / (menuInfo2.nextSession - menuInfo.nextSession);
                        array4[num9] = menuInfo.rootOutput + (menuInfo2.rootOutput - menuInfo.rootOutput) * (j - menuInfo.nextSession) / (menuInfo2.nextSession - menuInfo.nextSession);
                        array5[num9] = menuInfo.querySet + (menuInfo2.querySet - menuInfo.querySet) * (j - menuInfo.nextSession) / (menuInfo2.nextSession - menuInfo.nextSession);
                        num9++;
                    }
                }
                if (num9 != 2)
                {
                    continue;
                }
                int num10;
                int num11;
                int num12;
                int num13;
                if (array2[0] < array2[1])
                {
                    num10 = (int)Math.Floor(array2[0]);
                    num11 = (int)Math.Ceiling(array2[1]);
                    num12 = 0;
                    num13 = 1;
                }
                else
                {
                    num10 = (int)Math.Floor(array2[1]);
                    num11 = (int)Math.Ceiling(array2[0]);
                    num12 = 1;
                    num13 = 0;
                }
                int num14 = num10;
                int num15 = num11;
                if (num14 < 0)
                {
                    num14 = 0;
                }
                if (num15 > width)
                {
                    num15 = width;
                }
                double num16 = (array3[num13] - array3[num12]) / (double)(num11 - num10);
                double num17 = (array4[num13] - array4[num12]) / (double)(num11 - num10);
                double num18 = (array5[num13] - array5[num12]) / (double)(num11 - num10);
                double num19 = array3[num12] + (double)(num14 - num10) * num16;
                double num20 = array4[num12] + (double)(num14 - num10) * num17;
                double num21 = array5[num12] + (double)(num14 - num10) * num18;
                for (int l = num14; l < num15; l++)
                {
                    num19 += num16;
                    num20 += num17;
                    num21 += num18;
                    array[num5] = (byte)(num19 * 255.0 + 0.5);
                    array[num6] = (byte)(num20 * 255.0 + 0.5);
                    array[num7] = (byte)(num21 * 255.0 + 0.5);
                    Buffer.BlockCopy(array, 0, bitmap[j], l * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a function-based shading. Each pixel is mapped back into shading space and
        /// coloured directly by the shading function, with no lookup table.
        /// </summary>
        internal static void SaveMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix inverseMatrix = TreeNodeDictionary.CloneDialog(shading, matrix);
            if (inverseMatrix == null)
            {
                return;
            }
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            // Domain holds xmin, xmax, ymin and ymax, [0 1 0 1] when missing. With fewer than four nothing is painted.
            if (domain.Length < 4)
            {
                return;
            }
            double xMin = domain.GetElementAsNumber(0);
            double xMax = domain.GetElementAsNumber(1);
            double yMin = domain.GetElementAsNumber(2);
            double yMax = domain.GetElementAsNumber(3);
            int width = surface.Width;
            int height = surface.Height;
            double[] point = new double[2];
            byte[] rgba = new byte[4];
            rgba[3] = (byte)alpha;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                int[] intBitmap = intSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = (double)column;
                        double y = (double)row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        // Pixels that fall outside the Domain rectangle keep their existing
                        // contents.
                        if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                        {
                            point[0] = x;
                            point[1] = y;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
                            // Packs the pixel as 0xAARRGGBB. An alpha of 128 or more makes the int
                            // negative, which is harmless because only the bits matter.
                            intBitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
                        }
                    }
                }
                return;
            }
            PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
            if (byteSurface != null)
            {
                byte[] byteBitmap = byteSurface.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        double x = (double)column;
                        double y = (double)row;
                        inverseMatrix.TransformPoint(ref x, ref y);
                        if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                        {
                            point[0] = x;
                            point[1] = y;
                            double[] color = shading.CalculateColor(point);
                            shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, colorOptions);
                            Buffer.BlockCopy(rgba, 0, byteBitmap, (row * width + column) * 4, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints an axial shading. A 256-entry table of colours, each already in the surface's
        /// byte order, is built once. Each pixel then projects onto the axis to pick a table entry.
        /// </summary>
        internal static void DisableForm(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            // If Domain is missing or too short, the default range 0..1 is used.
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            int width = surface.Width;
            int height = surface.Height;
            double deltaX = x1 - x0;
            double deltaY = y1 - y0;
            // Squared axis length, used to normalise the projection. If both Coords points are the
            // same, this is zero and the division below gives a non-finite result.
            double lengthSquared = deltaX * deltaX + deltaY * deltaY;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            if (bitmap == null)
            {
                return;
            }
            double[] parameter = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            // Entry i samples the domain at i/256 of its span. Entry 255 is therefore 255/256 of
            // the way along, and the domain end is never sampled exactly.
            for (int i = 0; i < lineMap; i++)
            {
                parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                palette[4 * i + alphaOffset] = (byte)alpha;
                palette[4 * i + redOffset] = rgb[0];
                palette[4 * i + greenOffset] = rgb[1];
                palette[4 * i + blueOffset] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = (double)column;
                    double y = (double)row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    // The projection t = ((p - p0)·d) / |d|², scaled to 0..255. For example, with
                    // an axis from (0,0) to (100,0), the point (50,7) gives 5000 / 10000 * 255 =
                    // 127.
                    int paletteIndex = (int)(((x - x0) * deltaX + (y - y0) * deltaY) / lengthSquared * 255.0);
                    // Points before the start of the axis are painted only when Extend[0] is set,
                    // using the first colour. Points past the end are painted only when Extend[1]
                    // is set, using the last colour.
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        paletteIndex = 0;
                    }
                    else if (paletteIndex >= lineMap)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        paletteIndex = 255;
                    }
                    Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + column) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a radial shading. For each pixel it solves for the parameter t of a circle c(t)
        /// with radius r(t) that passes through the pixel.
        /// </summary>
        internal static void RebuildNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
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
            double domainStart = 0.0;
            double domainEnd = 1.0;
            PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain != null && domain.Length > 1)
            {
                domainStart = domain.GetElementAsNumber(0);
                domainEnd = domain.GetElementAsNumber(1);
            }
            // |p - c(t)| = r(t) expands to A t² + B t + C = 0. A depends only on the circles, so
            // it is computed once. When A is zero the equation is linear.
            double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
            int width = surface.Width;
            int height = surface.Height;
            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();
            bool startContainsEnd = false;
            // Detects when the start circle fully encloses the end circle. In that case the
            // smaller root is preferred. The centre distance is truncated to an int before the
            // comparison.
            if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
            {
                startContainsEnd = true;
            }
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            if (bitmap == null)
            {
                return;
            }
            double[] parameter = new double[1];
            byte[] palette = new byte[1024];
            byte[] rgb = new byte[3];
            for (int i = 0; i < lineMap; i++)
            {
                parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
                double[] color = shading.CalculateColor(parameter);
                shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
                palette[4 * i + alphaOffset] = (byte)alpha;
                palette[4 * i + redOffset] = rgb[0];
                palette[4 * i + greenOffset] = rgb[1];
                palette[4 * i + blueOffset] = rgb[2];
            }
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    double x = (double)column;
                    double y = (double)row;
                    inverseMatrix.TransformPoint(ref x, ref y);
                    double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
                    double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
                    double t;
                    if (quadraticA == 0.0)
                    {
                        // Linear case: t = -C / B.
                        t = -quadraticC / quadraticB;
                    }
                    else
                    {
                        double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
                        // With no real root, no circle passes through the pixel, so it is left
                        // unchanged.
                        if (discriminant < 0.0)
                        {
                            continue;
                        }
                        double root = Math.Sqrt(discriminant);
                        double smallerT;
                        double largerT;
                        // Orders the roots whatever the sign of A. For example, with concentric
                        // circles of radius 0 and 10 (A = -100), a pixel at distance 5 gives roots
                        // -0.5 and 0.5. The larger root, 0.5, maps to index 127.
                        if (quadraticA > 0.0)
                        {
                            smallerT = (-quadraticB - root) / (2.0 * quadraticA);
                            largerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        else
                        {
                            largerT = (-quadraticB - root) / (2.0 * quadraticA);
                            smallerT = (-quadraticB + root) / (2.0 * quadraticA);
                        }
                        // The larger t normally wins, since later circles are painted over earlier
                        // ones. The smaller root is used only when the larger one falls past the
                        // end and Extend[1] is off. When the start circle encloses the end circle,
                        // the order is reversed and governed by Extend[0].
                        if (startContainsEnd)
                        {
                            if (smallerT >= 0.0 || shading.Extend[0])
                            {
                                t = smallerT;
                            }
                            else
                            {
                                t = largerT;
                            }
                        }
                        else if (largerT <= 1.0 || shading.Extend[1])
                        {
                            t = largerT;
                        }
                        else
                        {
                            t = smallerT;
                        }
                        // A circle with negative radius does not exist, so a t that gives one is
                        // rejected.
                        if (r0 + t * (r1 - r0) < 0.0)
                        {
                            continue;
                        }
                    }
                    // Negative t, or t at or above 256/255, is clamped or skipped according to the
                    // Extend flags, as in the axial case.
                    int paletteIndex = (int)(t * 255.0);
                    if (paletteIndex < 0)
                    {
                        if (!shading.Extend[0])
                        {
                            continue;
                        }
                        paletteIndex = 0;
                    }
                    if (paletteIndex >= lineMap)
                    {
                        if (!shading.Extend[1])
                        {
                            continue;
                        }
                        paletteIndex = 255;
                    }
                    Buffer.BlockCopy(palette, paletteIndex * 4, bitmap, (row * width + column) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Paints a free-form triangle mesh. It reads vertices one at a time and draws a triangle
        /// after each one.
        /// </summary>
        internal static void NavigateBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            DatabaseQueue reader = new DatabaseQueue();
            if (!reader.ToggleCommand(shading))
            {
                return;
            }
            MenuInfo[] triangle = new MenuInfo[3]
            {
                new MenuInfo(),
                new MenuInfo(),
                new MenuInfo()
            };
            while (!reader.JoinAspect)
            {
                MenuInfo vertex = new MenuInfo();
                // The flag returned with each vertex decides how the triangle is formed. Flag 0
                // starts a new triangle and reads two more vertices. Flag 1 reuses the last two
                // vertices. Any other flag keeps the first and last vertices and drops the middle
                // one.
                int flag = reader.DisableDisk(vertex, matrix, colorOptions);
                if (flag == 0)
                {
                    // The new vertex becomes the first corner of a fresh triangle. The following
                    // two reads refill the other two slots in place.
                    triangle[0] = vertex;
                    for (int i = 1; i < 3; i++)
                    {
                        reader.DisableDisk(triangle[i], matrix, colorOptions);
                    }
                }
                else
                {
                    if (flag == 1)
                    {
                        // Flag 1 shifts so the triangle shares the edge formed by the previous
                        // second and third vertices.
                        triangle[0] = triangle[1];
                    }
                    // Slot 0 is left unchanged for flags other than 1, so the triangle fans around
                    // that vertex.
                    triangle[1] = triangle[2];
                    triangle[2] = vertex;
                }
                // Draws after every vertex read, including a flag-0 start, which by then holds a
                // complete triangle.
                TreeNodeDictionary.DisconnectDevice(surface, alpha, triangle);
            }
        }

        /// <summary>
        /// Paints a lattice mesh. Rows of VerticesPerRow vertices are joined into quads, and each
        /// quad is split into two triangles.
        /// </summary>
        internal static void DisconnectQueue(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
        {
            int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            // A row needs at least two vertices to form a quad. The upper limit keeps
            // verticesPerRow * 2 from overflowing int.
            if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
            {
                return;
            }
            DatabaseQueue reader = new DatabaseQueue();
            if (!reader.ToggleCommand(shading))
            {
                return;
            }
            // Two rows are kept in one buffer, with the halves used alternately. For example, with
            // 3 vertices per row the buffer has 6 slots: 0..2 and 3..5.
            MenuInfo[] rows = new MenuInfo[verticesPerRow * 2];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new MenuInfo();
            }
            // The first read fills the first half with the first row; the loop reads each next row
            // into the other half.
            if (!reader.ChangeStub(rows, 0, verticesPerRow, matrix, colorOptions))
            {
                return;
            }
            int currentRow = 0;
            while (true)
            {
                // currentRow flips between 0 and 1. The half just painted is overwritten by the
                // next row read, so a row is never copied.
                int currentStart = currentRow * verticesPerRow;
                int nextStart = (1 - currentRow) * verticesPerRow;
                // The mesh ends when a full row can no longer be read.
                if (!reader.ChangeStub(rows, nextStart, verticesPerRow, matrix, colorOptions))
                {
                    return;
                }
                MenuInfo[] triangle = new MenuInfo[3];
                // Each quad between columns j-1 and j becomes two triangles. Both triangles share
                // the diagonal from current[j] to next[j-1].
                for (int j = 1; j < verticesPerRow; j++)
                {
                    triangle[0] = rows[currentStart + j];
                    triangle[1] = rows[nextStart + j - 1];
                    triangle[2] = rows[currentStart + j - 1];
                    TreeNodeDictionary.DisconnectDevice(surface, alpha, triangle);
                    // Only the third corner changes for the second triangle of the quad.
                    triangle[2] = rows[nextStart + j];
                    TreeNodeDictionary.DisconnectDevice(surface, alpha, triangle);
                }
                currentRow = 1 - currentRow;
            }
        }

        /// <summary>
        /// Fills one triangle with Gouraud shading. Each vertex carries a position (lineMap = x,
        /// nextSession = y) and three colour channels (nextAddress, rootOutput, querySet) on a 0..1
        /// scale. Colours are interpolated first along the edges at each row, then across the row.
        /// Works on both int and byte surfaces by writing raw 4-byte pixels.
        /// </summary>
        private static void DisconnectDevice(PdfRenderingSurface surface, int alpha, MenuInfo[] vertices)
        {
            double minY = vertices[0].nextSession;
            double maxY = vertices[0].nextSession;
            for (int i = 1; i < 3; i++)
            {
                if (minY > vertices[i].nextSession)
                {
                    minY = vertices[i].nextSession;
                }
                if (maxY < vertices[i].nextSession)
                {
                    maxY = vertices[i].nextSession;
                }
            }
            // A triangle with no height covers no rows. Returning here also avoids dividing by
            // zero in the edge interpolation.
            if (minY == maxY)
            {
                return;
            }
            // The scanned rows run from floor(minY) to ceil(maxY), clamped to the surface. Pixels
            // above and below the surface are never touched.
            int firstRow = (int)Math.Floor(minY);
            int lastRow = (int)Math.Ceiling(maxY);
            if (firstRow < 0)
            {
                firstRow = 0;
            }
            int width = surface.Width;
            int height = surface.Height;
            byte[] pixel = new byte[4];
            double[] edgeX = new double[3];
            double[] edgeRed = new double[3];
            double[] edgeGreen = new double[3];
            double[] edgeBlue = new double[3];
            Array bitmap = null;
            int redOffset = 0;
            int greenOffset = 0;
            int blueOffset = 0;
            int alphaOffset = 0;
            // With an int bitmap, Buffer.BlockCopy copies raw bytes. The order B, G, R, A
            // therefore reads back as 0xAARRGGBB on a little-endian machine, which matches how the
            // int paths pack pixels with shifts.
            PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
            if (intSurface != null)
            {
                bitmap = intSurface.Bitmap;
                alphaOffset = 3;
                redOffset = 2;
                greenOffset = 1;
                blueOffset = 0;
            }
            else
            {
                PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
                if (byteSurface != null)
                {
                    redOffset = 0;
                    greenOffset = 1;
                    blueOffset = 2;
                    alphaOffset = 3;
                    bitmap = byteSurface.Bitmap;
                }
            }
            // Alpha is the same for every pixel of the triangle, so it is written once. Only the
            // colour bytes change inside the loop.
            pixel[alphaOffset] = (byte)alpha;
            if (lastRow >= height)
            {
                lastRow = height - 1;
            }
            for (int row = firstRow; row <= lastRow; row++)
            {
                int crossings = 0;
                for (int edge = 0; edge < 3; edge++)
                {
                    MenuInfo start = vertices[edge];
                    MenuInfo end = vertices[(edge + 1) % 3];
                    // crossings counts the edges that meet this row. Each crossing stores its x
                    // and the colour interpolated to this row along that edge.
                    if (TreeNodeDictionary.SplitCommand(row, start.lineMap, start.nextSession, end.lineMap, end.nextSession, ref edgeX[crossings]))
                    {
                        edgeRed[crossings] = start.nextAddress + (end.nextAddress - start.nextAddress) * (row - start.nextSession) / (end.nextSession - start.nextSession);
                        edgeGreen[crossings] = start.rootOutput + (end.rootOutput - start.rootOutput) * (row - start.nextSession) / (end.nextSession - start.nextSession);
                        edgeBlue[crossings] = start.querySet + (end.querySet - start.querySet) * (row - start.nextSession) / (end.nextSession - start.nextSession);
                        crossings++;
                    }
                }
                // Only rows with exactly two crossings are painted. A row that passes through a
                // vertex can count that vertex on both of its edges.
                if (crossings != 2)
                {
                    continue;
                }
                int left;
                int right;
                int leftIndex;
                int rightIndex;
                // Orders the two crossings left to right, and keeps leftIndex and rightIndex so
                // the colours stay paired with their crossing.
                if (edgeX[0] < edgeX[1])
                {
                    left = (int)Math.Floor(edgeX[0]);
                    right = (int)Math.Ceiling(edgeX[1]);
                    leftIndex = 0;
                    rightIndex = 1;
                }
                else
                {
                    left = (int)Math.Floor(edgeX[1]);
                    right = (int)Math.Ceiling(edgeX[0]);
                    leftIndex = 1;
                    rightIndex = 0;
                }
                // Clamping happens after the steps are derived from the unclamped span. That way a
                // row that starts left of the surface still begins at the colour it would have at
                // column zero.
                int startColumn = left;
                int endColumn = right;
                if (startColumn < 0)
                {
                    startColumn = 0;
                }
                if (endColumn > width)
                {
                    endColumn = width;
                }
                // Per-column colour step. For example, red going from 0.0 to 1.0 over a span of 10
                // columns gives 0.1 per column.
                double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (double)(right - left);
                double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (double)(right - left);
                double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (double)(right - left);
                double red = edgeRed[leftIndex] + (double)(startColumn - left) * redStep;
                double green = edgeGreen[leftIndex] + (double)(startColumn - left) * greenStep;
                double blue = edgeBlue[leftIndex] + (double)(startColumn - left) * blueStep;
                for (int column = startColumn; column < endColumn; column++)
                {
                    red += redStep;
                    green += greenStep;
                    blue += blueStep;
                    // Colour channels are on a 0..1 scale; adding 0.5 rounds to the nearest byte.
                    // For example, 0.5 * 255 + 0.5 = 128.
                    pixel[redOffset] = (byte)(red * 255.0 + 0.5);
                    pixel[greenOffset] = (byte)(green * 255.0 + 0.5);
                    pixel[blueOffset] = (byte)(blue * 255.0 + 0.5);
                    // The destination offset is (row * width + column) * 4 bytes. This is also
                    // correct for an int[] bitmap, because BlockCopy measures offsets in bytes.
                    Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
                }
            }
        }

        /// <summary>
        /// Builds the matrix that maps a device pixel back into shading space. It inverts the page
        /// matrix, then applies the inverse of the shading's own Matrix entry. When that entry is
        /// absent, an identity matrix stands in. This method always returns a new object, so
        /// callers never change the matrix they passed in.
        /// </summary>
        private static PdfMatrix CloneDialog(GraphicShading updateMenus, PdfMatrix nextSession)
        {
            PdfMatrix pdfMatrix = new PdfMatrix();
            PdfCosArray pdfCosArray = updateMenus.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (pdfCosArray != null)
            {
                // Reads six numbers without checking the array length. The Matrix entry therefore
                // has to hold at least six numbers.
                pdfMatrix = new PdfMatrix(pdfCosArray.GetElementAsNumber(0), pdfCosArray.GetElementAsNumber(1), pdfCosArray.GetElementAsNumber(2), pdfCosArray.GetElementAsNumber(3), pdfCosArray.GetElementAsNumber(4), pdfCosArray.GetElementAsNumber(5));
            }
            PdfMatrix pdfMatrix2 = new PdfMatrix(nextSession);
            pdfMatrix2.Invert();
            PdfMatrix pdfMatrix3 = new PdfMatrix(pdfMatrix);
            pdfMatrix3.Invert();
            pdfMatrix2.Multiply(pdfMatrix3, true);
            return pdfMatrix2;
        }

        /// <summary>
        /// Finds where the edge from (lineMap, nextAddress) to (nextSession, rootOutput) crosses
        /// the horizontal line y = searchIndex, and writes that crossing's x into propStoreSet.
        /// Returns false, leaving propStoreSet unchanged, when the edge is horizontal or the row
        /// lies outside its vertical span. The lower endpoint counts as inside the span and the
        /// upper one does not, so a row through a shared vertex is matched by one edge only.
        /// </summary>
        private static bool SplitCommand(int searchIndex, double lineMap, double nextAddress, double nextSession, double rootOutput, ref double propStoreSet)
        {
            // A horizontal edge has no single crossing. Returning here also keeps the division
            // below from dividing by zero.
            if (nextAddress == rootOutput)
            {
                return false;
            }
            if (nextAddress < rootOutput)
            {
                if ((double)searchIndex < nextAddress || (double)searchIndex >= rootOutput)
                {
                    return false;
                }
            }
            else if ((double)searchIndex < rootOutput || (double)searchIndex >= nextAddress)
            {
                return false;
            }
            // Linear interpolation along the edge. For example, an edge from (0,0) to (10,20)
            // crossed at row 5 gives 0 + 10 * 5 / 20 = 2.5.
            propStoreSet = lineMap + (nextSession - lineMap) * ((double)searchIndex - nextAddress) / (rootOutput - nextAddress);
            return true;
        }
    }
}
