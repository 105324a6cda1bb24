using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class DirectoryHelper
    {
        internal const int parentReason = 256;
        public DirectoryHelper()
        {
        }
        private static PdfMatrix UpdateCommand(GraphicShading parentReason, PdfMatrix sessionEnabled)
        {
            PdfMatrix a = new PdfMatrix();
            PdfCosArray b = parentReason.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (b != null)
            {
                a = new PdfMatrix(b.GetElementAsNumber(0), b.GetElementAsNumber(1),
                    b.GetElementAsNumber(2), b.GetElementAsNumber(3),
                    b.GetElementAsNumber(4), b.GetElementAsNumber(5));
            }
            PdfMatrix k = new PdfMatrix(sessionEnabled);
            k.Invert();
            PdfMatrix c = new PdfMatrix(a);
            c.Invert();
            k.Multiply(c, true);
            return k;
        }
        private static bool RemoveAddin(int parentReason, double sessionEnabled, double activeAddress, double childCaption, double lineInitialized, ref double queryAvailable)
        {
            if (activeAddress == lineInitialized)
            {
                return false;
            }
            if (activeAddress < lineInitialized)
            {
                if (parentReason < activeAddress || parentReason > lineInitialized)
                {
                    return false;
                }
            }
            else if (parentReason < lineInitialized || parentReason > activeAddress)
            {
                return false;
            }
            queryAvailable = sessionEnabled + (childCaption - sessionEnabled) * (parentReason - activeAddress) / (lineInitialized - activeAddress);
            return true;
        }
        internal static void UpdateEmulator(GraphicShading parentReason, PdfStripRenderingSurface<int> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfMatrix pdfMatrix = UpdateCommand(parentReason, activeAddress);
            if (pdfMatrix == null)
            {
                return;
            }
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            int num = sessionEnabled.Width;
            int num9 = sessionEnabled.Height;
            double[] instance = new double[2];
            double[] array;
            byte[] instance2 = new byte[4];
            instance2[3] = (byte)childCaption;
            int[][] bitmap = sessionEnabled.Bitmap;
            for (int i = 0; i < num9; i++)
            {
                for (int j = 0; j < num; j++)
                {
                    double num16 = (double)j;
                    double num17 = (double)i;
                    pdfMatrix.TransformPoint(ref num16, ref num17);
                    if (num16 >= elementAsNumber && num16 <= elementAsNumber2 && num17 >= elementAsNumber3 && num17 <= elementAsNumber4)
                    {
                        instance[0] = num16;
                        instance[1] = num17;
                        array = parentReason.CalculateColor(instance);
                        parentReason.ColorSpace.ConvertToRgb(array, 0, instance2, 0, lineInitialized);
                        bitmap[i][j] = (childCaption << 24) + ((int)instance2[0] << 16) + ((int)instance2[1] << 8) + (int)instance2[2];
                    }
                }
            }
        }
        internal static void UpdateEmulator(GraphicShading parentReason, PdfStripRenderingSurface<byte> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfMatrix pdfMatrix = UpdateCommand(parentReason, activeAddress);
            if (pdfMatrix == null)
            {
                return;
            }
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            int num = sessionEnabled.Width;
            int num9 = sessionEnabled.Height;
            double[] instance = new double[2];
            double[] array;
            byte[] instance2 = new byte[4];
            instance2[3] = (byte)childCaption;
            byte[][] bitmap = sessionEnabled.Bitmap;
            for (int i = 0; i < num9; i++)
            {
                for (int j = 0; j < num; j++)
                {
                    double num16 = (double)j;
                    double num17 = (double)i;
                    pdfMatrix.TransformPoint(ref num16, ref num17);
                    if (num16 >= elementAsNumber && num16 <= elementAsNumber2 && num17 >= elementAsNumber3 && num17 <= elementAsNumber4)
                    {
                        instance[0] = num16;
                        instance[1] = num17;
                        array = parentReason.CalculateColor(instance);
                        parentReason.ColorSpace.ConvertToRgb(array, 0, instance2, 0, lineInitialized);
                        Buffer.BlockCopy(instance2, 0, bitmap[i], j * 4, 4);
                    }
                }
            }
        }
        internal static void ToggleBitmap(GraphicShading parentReason, PdfStripRenderingSurface<int> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Coords] as PdfCosArray;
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
            PdfCosArray pdfCosArray2 = parentReason.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null)
            {
                if (pdfCosArray2.Length > 1)
                {
                    num = pdfCosArray2.GetElementAsNumber(0);
                    num2 = pdfCosArray2.GetElementAsNumber(1);
                }
            }
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            double num3 = elementAsNumber3 - elementAsNumber;
            double num4 = elementAsNumber4 - elementAsNumber2;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix = new PdfMatrix(activeAddress);
            pdfMatrix.Invert();
            int[][] bitmap = sessionEnabled.Bitmap;
            int num8 = 3;
            int num9 = 2;
            int num10 = 1;
            int num11 = 0;
            double[] instance = new double[1];
            double[] array;
            byte[] array2 = new byte[1024];
            byte[] instance2 = new byte[3];
            for (int i = 0; i < DirectoryHelper.parentReason; i++)
            {
                instance[0] = (num2 - num) * (double)i / 256.0 + num;
                array = parentReason.CalculateColor(instance);
                parentReason.ColorSpace.ConvertToRgb(array, 0, instance2, 0, lineInitialized);
                array2[4 * i + num8] = (byte)childCaption;
                array2[4 * i + num9] = instance2[0];
                array2[4 * i + num10] = instance2[1];
                array2[4 * i + num11] = instance2[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double num21 = (double)k;
                    double num22 = (double)j;
                    pdfMatrix.TransformPoint(ref num21, ref num22);
                    int num23 = (int)(((num21 - elementAsNumber) * num3 + (num22 - elementAsNumber2) * num4) / num5 * 255.0);
                    if (num23 < 0)
                    {
                        if (!parentReason.Extend[0])
                        {
                            continue;
                        }
                        num23 = 0;
                    }
                    else if (num23 >= DirectoryHelper.parentReason)
                    {
                        if (!parentReason.Extend[1])
                        {
                            continue;
                        }
                        num23 = 255;
                    }
                    Buffer.BlockCopy(array2, num23 * 4, bitmap[j], k * 4, 4);
                }
            }
        }
        internal static void ToggleBitmap(GraphicShading parentReason, PdfStripRenderingSurface<byte> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Coords] as PdfCosArray;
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
            PdfCosArray pdfCosArray2 = parentReason.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            double num3 = elementAsNumber3 - elementAsNumber;
            double num4 = elementAsNumber4 - elementAsNumber2;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix = new PdfMatrix(activeAddress);
            pdfMatrix.Invert();
            int num6 = 0;
            int num7 = 1;
            int num8 = 2;
            int num9 = 3;
            byte[][] bitmap = sessionEnabled.Bitmap;
            double[] instance = new double[1];
            double[] array;
            byte[] array2 = new byte[1024];
            byte[] instance2 = new byte[3];
            for (int i = 0; i < DirectoryHelper.parentReason; i++)
            {
                instance[0] = (num2 - num) * (double)i / 256.0 + num;
                array = parentReason.CalculateColor(instance);
                parentReason.ColorSpace.ConvertToRgb(array, 0, instance2, 0, lineInitialized);
                array2[4 * i + num9] = (byte)childCaption;
                array2[4 * i + num6] = instance2[0];
                array2[4 * i + num7] = instance2[1];
                array2[4 * i + num8] = instance2[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double num21 = (double)k;
                    double num22 = (double)j;
                    pdfMatrix.TransformPoint(ref num21, ref num22);
                    int num23 = (int)(((num21 - elementAsNumber) * num3 + (num22 - elementAsNumber2) * num4) / num5 * 255.0);
                    if (num23 < 0)
                    {
                        if (!parentReason.Extend[0])
                        {
                            continue;
                        }
                        num23 = 0;
                    }
                    else if (num23 >= DirectoryHelper.parentReason)
                    {
                        if (!parentReason.Extend[1])
                        {
                            continue;
                        }
                        num23 = 255;
                    }
                    Buffer.BlockCopy(array2, num23 * 4, bitmap[j], k * 4, 4);
                }
            }
        }
        internal static void ViewDockingPane(GraphicShading parentReason, PdfStripRenderingSurface<int> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Coords] as PdfCosArray;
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
            PdfCosArray pdfCosArray2 = parentReason.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            double num3 = (elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5) - (elementAsNumber3 - elementAsNumber6) * (elementAsNumber3 - elementAsNumber6);
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(activeAddress);
            pdfMatrix.Invert();
            bool flag = false;
            if (elementAsNumber3 > elementAsNumber6)
            {
                if ((int)Math.Sqrt((elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5)) < elementAsNumber3 - elementAsNumber6)
                {
                    flag = true;
                }
            }
            int num8 = 2;
            int num9 = 1;
            int num10 = 0;
            int num11 = 3;
            int[][] bitmap = sessionEnabled.Bitmap;
            double[] instance = new double[1];
            double[] array;
            byte[] array2 = new byte[1024];
            byte[] instance2 = new byte[3];
            for (int i = 0; i < DirectoryHelper.parentReason; i++)
            {
                instance[0] = (num2 - num) * (double)i / 256.0 + num;
                array = parentReason.CalculateColor(instance);
                parentReason.ColorSpace.ConvertToRgb(array, 0, instance2, 0, lineInitialized);
                array2[4 * i + num11] = (byte)childCaption;
                array2[4 * i + num8] = instance2[0];
                array2[4 * i + num9] = instance2[1];
                array2[4 * i + num10] = instance2[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double num22 = (double)k;
                    double num23 = (double)j;
                    pdfMatrix.TransformPoint(ref num22, ref num23);
                    double num25 = -2.0 * ((num22 - elementAsNumber) * (elementAsNumber4 - elementAsNumber) + (num23 - elementAsNumber2) * (elementAsNumber5 - elementAsNumber2) + elementAsNumber3 * (elementAsNumber6 - elementAsNumber3));
                    double num26 = (num22 - elementAsNumber) * (num22 - elementAsNumber) + (num23 - elementAsNumber2) * (num23 - elementAsNumber2) - elementAsNumber3 * elementAsNumber3;
                    double num27;
                    int num29;
                    if (num3 == 0.0)
                    {
                        num27 = (0.0 - num26) / num25;
                    }
                    else
                    {
                        double num28 = num25 * num25 - 4.0 * num3 * num26;
                        if (num28 < 0.0)
                        {
                            continue;
                        }
                        double num33 = Math.Sqrt(num28);
                        double num34;
                        double num35;
                        if (num3 > 0.0)
                        {
                            num34 = (0.0 - num25 - num33) / (2.0 * num3);
                            num35 = (0.0 - num25 + num33) / (2.0 * num3);
                        }
                        else
                        {
                            num35 = (0.0 - num25 - num33) / (2.0 * num3);
                            num34 = (0.0 - num25 + num33) / (2.0 * num3);
                        }
                        if (flag)
                        {
                            if (num34 >= 0.0 || parentReason.Extend[0])
                            {
                                num27 = num34;
                            }
                            else
                            {
                                num27 = num35;
                            }
                        }
                        else if (num35 <= 1.0 || parentReason.Extend[1])
                        {
                            num27 = num35;
                        }
                        else
                        {
                            num27 = num34;
                        }
                        if (elementAsNumber3 + num27 * (elementAsNumber6 - elementAsNumber3) < 0.0)
                        {
                            continue;
                        }
                    }
                    num29 = (int)(num27 * 255.0);
                    if (num29 < 0)
                    {
                        if (!parentReason.Extend[0])
                        {
                            continue;
                        }
                        num29 = 0;
                    }
                    if (num29 >= DirectoryHelper.parentReason)
                    {
                        if (!parentReason.Extend[1])
                        {
                            continue;
                        }
                        num29 = 255;
                    }
                    Buffer.BlockCopy(array2, num29 * 4, bitmap[j], k * 4, 4);
                }
            }
        }
        internal static void ViewDockingPane(GraphicShading parentReason, PdfStripRenderingSurface<byte> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Coords] as PdfCosArray;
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
            PdfCosArray pdfCosArray2 = parentReason.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            double num3 = (elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5) - (elementAsNumber3 - elementAsNumber6) * (elementAsNumber3 - elementAsNumber6);
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(activeAddress);
            pdfMatrix.Invert();
            bool flag = false;
            if (elementAsNumber3 > elementAsNumber6)
            {
                if ((int)Math.Sqrt((elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5)) < elementAsNumber3 - elementAsNumber6)
                {
                    flag = true;
                }
            }
            int num6 = 0;
            int num7 = 1;
            int num8 = 2;
            int num9 = 3;
            byte[][] bitmap = sessionEnabled.Bitmap;
            double[] instance = new double[1];
            double[] array;
            byte[] array2 = new byte[1024];
            byte[] instance2 = new byte[3];
            for (int i = 0; i < DirectoryHelper.parentReason; i++)
            {
                instance[0] = (num2 - num) * (double)i / 256.0 + num;
                array = parentReason.CalculateColor(instance);
                parentReason.ColorSpace.ConvertToRgb(array, 0, instance2, 0, lineInitialized);
                array2[4 * i + num9] = (byte)childCaption;
                array2[4 * i + num6] = instance2[0];
                array2[4 * i + num7] = instance2[1];
                array2[4 * i + num8] = instance2[2];
            }
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    double num23 = (double)k;
                    double num24 = (double)j;
                    pdfMatrix.TransformPoint(ref num23, ref num24);
                    double num25 = -2.0 * ((num23 - elementAsNumber) * (elementAsNumber4 - elementAsNumber) + (num24 - elementAsNumber2) * (elementAsNumber5 - elementAsNumber2) + elementAsNumber3 * (elementAsNumber6 - elementAsNumber3));
                    double num26 = (num23 - elementAsNumber) * (num23 - elementAsNumber) + (num24 - elementAsNumber2) * (num24 - elementAsNumber2) - elementAsNumber3 * elementAsNumber3;
                    double num27;
                    int num29;
                    if (num3 == 0.0)
                    {
                        num27 = (0.0 - num26) / num25;
                    }
                    else
                    {
                        double num28 = num25 * num25 - 4.0 * num3 * num26;
                        if (num28 < 0.0)
                        {
                            continue;
                        }
                        double num33 = Math.Sqrt(num28);
                        double num34;
                        double num35;
                        if (num3 > 0.0)
                        {
                            num34 = (0.0 - num25 - num33) / (2.0 * num3);
                            num35 = (0.0 - num25 + num33) / (2.0 * num3);
                        }
                        else
                        {
                            num35 = (0.0 - num25 - num33) / (2.0 * num3);
                            num34 = (0.0 - num25 + num33) / (2.0 * num3);
                        }
                        if (flag)
                        {
                            if (num34 >= 0.0 || parentReason.Extend[0])
                            {
                                num27 = num34;
                            }
                            else
                            {
                                num27 = num35;
                            }
                        }
                        else if (num35 <= 1.0 || parentReason.Extend[1])
                        {
                            num27 = num35;
                        }
                        else
                        {
                            num27 = num34;
                        }
                        if (elementAsNumber3 + num27 * (elementAsNumber6 - elementAsNumber3) < 0.0)
                        {
                            continue;
                        }
                    }
                    num29 = (int)(num27 * 255.0);
                    if (num29 < 0)
                    {
                        if (!parentReason.Extend[0])
                        {
                            continue;
                        }
                        num29 = 0;
                    }
                    if (num29 >= DirectoryHelper.parentReason)
                    {
                        if (!parentReason.Extend[1])
                        {
                            continue;
                        }
                        num29 = 255;
                    }
                    Buffer.BlockCopy(array2, num29 * 4, bitmap[j], k * 4, 4);
                }
            }
        }
        internal static void FormatEditor(GraphicShading parentReason, PdfStripRenderingSurface<int> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            ConfigScope configScope = new ConfigScope();
            if (!configScope.RebuildDirectory(parentReason))
            {
                return;
            }
            ComponentAttribute[] array = new ComponentAttribute[3]
            {
                new ComponentAttribute(),
                new ComponentAttribute(),
                new ComponentAttribute()
            };
            while (!configScope.OpenFile)
            {
                ComponentAttribute componentAttribute = new ComponentAttribute();
                int num = configScope.CleanDialog(componentAttribute, activeAddress, lineInitialized);
                if (num == 0)
                {
                    array[0] = componentAttribute;
                    for (int i = 1; i < 3; i++)
                    {
                        configScope.CleanDialog(array[i], activeAddress, lineInitialized);
                    }
                }
                else
                {
                    if (num == 1)
                    {
                        array[0] = array[1];
                    }
                    array[1] = array[2];
                    array[2] = componentAttribute;
                }
                ViewMethod(sessionEnabled, childCaption, array);
            }
        }
        internal static void FormatEditor(GraphicShading parentReason, PdfStripRenderingSurface<byte> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            ConfigScope configScope = new ConfigScope();
            if (!configScope.RebuildDirectory(parentReason))
            {
                return;
            }
            ComponentAttribute[] array = new ComponentAttribute[3]
            {
                new ComponentAttribute(),
                new ComponentAttribute(),
                new ComponentAttribute()
            };
            while (!configScope.OpenFile)
            {
                ComponentAttribute componentAttribute = new ComponentAttribute();
                int num = configScope.CleanDialog(componentAttribute, activeAddress, lineInitialized);
                if (num == 0)
                {
                    array[0] = componentAttribute;
                    for (int i = 1; i < 3; i++)
                    {
                        configScope.CleanDialog(array[i], activeAddress, lineInitialized);
                    }
                }
                else
                {
                    if (num == 1)
                    {
                        array[0] = array[1];
                    }
                    array[1] = array[2];
                    array[2] = componentAttribute;
                }
                ViewMethod(sessionEnabled, childCaption, array);
            }
        }
        internal static void DetachVector(GraphicShading parentReason, PdfStripRenderingSurface<int> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            int num = (int)parentReason.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (num < 2)
            {
                return;
            }
            ConfigScope configScope = new ConfigScope();
            if (!configScope.RebuildDirectory(parentReason))
            {
                return;
            }
            ComponentAttribute[] array = new ComponentAttribute[num * 2];
            int num12;
            int num13;
            int num15;
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new ComponentAttribute();
            }
            if (!configScope.ProcessCondition(array, 0, num, activeAddress, lineInitialized))
            {
                return;
            }
            num12 = 0;
            while (true)
            {
                num13 = num12 * num;
                int num14 = (1 - num12) * num;
                num15 = num14;
                if (!configScope.ProcessCondition(array, num14, num, activeAddress, lineInitialized))
                {
                    break;
                }
                ComponentAttribute[] array2 = new ComponentAttribute[3];
                for (int j = 1; j < num; j++)
                {
                    array2[0] = array[num13 + j];
                    array2[1] = array[num15 + j - 1];
                    array2[2] = array[num13 + j - 1];
                    ViewMethod(sessionEnabled, childCaption, array2);
                    array2[2] = array[num15 + j];
                    ViewMethod(sessionEnabled, childCaption, array2);
                }
                num12 = 1 - num12;
            }
        }
        internal static void DetachVector(GraphicShading parentReason, PdfStripRenderingSurface<byte> sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            int num = (int)parentReason.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (num < 2)
            {
                return;
            }
            ConfigScope configScope = new ConfigScope();
            if (!configScope.RebuildDirectory(parentReason))
            {
                return;
            }
            ComponentAttribute[] array = new ComponentAttribute[num * 2];
            int num12;
            int num13;
            int num15;
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new ComponentAttribute();
            }
            if (!configScope.ProcessCondition(array, 0, num, activeAddress, lineInitialized))
            {
                return;
            }
            num12 = 0;
            while (true)
            {
                num13 = num12 * num;
                int num14 = (1 - num12) * num;
                num15 = num14;
                if (!configScope.ProcessCondition(array, num14, num, activeAddress, lineInitialized))
                {
                    break;
                }
                ComponentAttribute[] array2 = new ComponentAttribute[3];
                for (int j = 1; j < num; j++)
                {
                    array2[0] = array[num13 + j];
                    array2[1] = array[num15 + j - 1];
                    array2[2] = array[num13 + j - 1];
                    ViewMethod(sessionEnabled, childCaption, array2);
                    array2[2] = array[num15 + j];
                    ViewMethod(sessionEnabled, childCaption, array2);
                }
                num12 = 1 - num12;
            }
        }
        private static void ViewMethod(PdfStripRenderingSurface<int> parentReason, int sessionEnabled, ComponentAttribute[] activeAddress)
        {
            double sessionEnabled2 = activeAddress[0].sessionEnabled;
            double num = activeAddress[0].sessionEnabled;
            for (int i = 1; i < 3; i++)
            {
                if (sessionEnabled2 > activeAddress[i].sessionEnabled)
                {
                    sessionEnabled2 = activeAddress[i].sessionEnabled;
                }
                if (num < activeAddress[i].sessionEnabled)
                {
                    num = activeAddress[i].sessionEnabled;
                }
            }
            if (sessionEnabled2 == num)
            {
                return;
            }
            int num8 = (int)Math.Floor(sessionEnabled2);
            int num9 = (int)Math.Ceiling(num);
            if (num8 < 0)
            {
                num8 = 0;
            }
            int width = parentReason.Width;
            int height = parentReason.Height;
            byte[] queryAvailability = new byte[4];
            double[] hideAll = new double[3];
            double[] sessionSaved = new double[3];
            double[] sessionEnabled3 = new double[3];
            double[] configValue = new double[3];
            double sessionMinimized;
            double target;
            double frameEnded;
            double childCaption;
            int currentSource;
            int openFile;
            int cleanDialog;
            int[][] instance = parentReason.Bitmap;
            queryAvailability[3] = (byte)sessionEnabled;
            if (num9 >= height)
            {
                num9 = height - 1;
            }
            for (int y = num8; y <= num9; y++)
            {
                int num21 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ComponentAttribute componentAttribute = activeAddress[i];
                    ComponentAttribute componentAttribute2 = activeAddress[(i + 1) % 3];
                    if (RemoveAddin(y, componentAttribute.parentReason, componentAttribute.sessionEnabled, componentAttribute2.parentReason, componentAttribute2.sessionEnabled, ref hideAll[num21]))
                    {
                        sessionSaved[num21] = componentAttribute.activeAddress + (componentAttribute2.activeAddress - componentAttribute.activeAddress) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        sessionEnabled3[num21] = componentAttribute.childCaption + (componentAttribute2.childCaption - componentAttribute.childCaption) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        configValue[num21] = componentAttribute.lineInitialized + (componentAttribute2.lineInitialized - componentAttribute.lineInitialized) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        num21++;
                    }
                }
                if (num21 != 2)
                {
                    continue;
                }
                if (hideAll[0] < hideAll[1])
                {
                    sessionMinimized = Math.Floor(hideAll[0]);
                    target = Math.Ceiling(hideAll[1]);
                    frameEnded = 0.0;
                    childCaption = 1.0;
                }
                else
                {
                    sessionMinimized = Math.Floor(hideAll[1]);
                    target = Math.Ceiling(hideAll[0]);
                    frameEnded = 1.0;
                    childCaption = 0.0;
                }
                currentSource = (int)sessionMinimized;
                openFile = (int)target;
                if (currentSource < 0)
                {
                    currentSource = 0;
                }
                if (openFile > width)
                {
                    openFile = width;
                }
                double num23 = (sessionSaved[(int)childCaption] - sessionSaved[(int)frameEnded]) / (target - sessionMinimized);
                double num24 = (sessionEnabled3[(int)childCaption] - sessionEnabled3[(int)frameEnded]) / (target - sessionMinimized);
                double num25 = (configValue[(int)childCaption] - configValue[(int)frameEnded]) / (target - sessionMinimized);
                double num26 = sessionSaved[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num23;
                double num27 = sessionEnabled3[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num24;
                double num28 = configValue[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num25;
                for (cleanDialog = currentSource; cleanDialog < openFile; cleanDialog++)
                {
                    num26 += num23;
                    num27 += num24;
                    num28 += num25;
                    queryAvailability[2] = (byte)(num26 * 255.0 + 0.5);
                    queryAvailability[1] = (byte)(num27 * 255.0 + 0.5);
                    queryAvailability[0] = (byte)(num28 * 255.0 + 0.5);
                    Buffer.BlockCopy(queryAvailability, 0, instance[y], cleanDialog * 4, 4);
                }
            }
        }
        private static void ViewMethod(PdfStripRenderingSurface<byte> parentReason, int sessionEnabled, ComponentAttribute[] activeAddress)
        {
            double sessionEnabled2 = activeAddress[0].sessionEnabled;
            double num = activeAddress[0].sessionEnabled;
            for (int i = 1; i < 3; i++)
            {
                if (sessionEnabled2 > activeAddress[i].sessionEnabled)
                {
                    sessionEnabled2 = activeAddress[i].sessionEnabled;
                }
                if (num < activeAddress[i].sessionEnabled)
                {
                    num = activeAddress[i].sessionEnabled;
                }
            }
            if (sessionEnabled2 == num)
            {
                return;
            }
            int num8 = (int)Math.Floor(sessionEnabled2);
            int num9 = (int)Math.Ceiling(num);
            if (num8 < 0)
            {
                num8 = 0;
            }
            int width = parentReason.Width;
            int height = parentReason.Height;
            byte[] queryAvailability = new byte[4];
            double[] hideAll = new double[3];
            double[] sessionSaved = new double[3];
            double[] sessionEnabled3 = new double[3];
            double[] configValue = new double[3];
            double sessionMinimized;
            double target;
            double frameEnded;
            double childCaption;
            int currentSource;
            int openFile;
            int cleanDialog;
            byte[][] bitmap = parentReason.Bitmap;
            queryAvailability[3] = (byte)sessionEnabled;
            if (num9 >= height)
            {
                num9 = height - 1;
            }
            for (int y = num8; y <= num9; y++)
            {
                int num21 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ComponentAttribute componentAttribute = activeAddress[i];
                    ComponentAttribute componentAttribute2 = activeAddress[(i + 1) % 3];
                    if (RemoveAddin(y, componentAttribute.parentReason, componentAttribute.sessionEnabled, componentAttribute2.parentReason, componentAttribute2.sessionEnabled, ref hideAll[num21]))
                    {
                        sessionSaved[num21] = componentAttribute.activeAddress + (componentAttribute2.activeAddress - componentAttribute.activeAddress) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        sessionEnabled3[num21] = componentAttribute.childCaption + (componentAttribute2.childCaption - componentAttribute.childCaption) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        configValue[num21] = componentAttribute.lineInitialized + (componentAttribute2.lineInitialized - componentAttribute.lineInitialized) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        num21++;
                    }
                }
                if (num21 != 2)
                {
                    continue;
                }
                if (hideAll[0] < hideAll[1])
                {
                    sessionMinimized = Math.Floor(hideAll[0]);
                    target = Math.Ceiling(hideAll[1]);
                    frameEnded = 0.0;
                    childCaption = 1.0;
                }
                else
                {
                    sessionMinimized = Math.Floor(hideAll[1]);
                    target = Math.Ceiling(hideAll[0]);
                    frameEnded = 1.0;
                    childCaption = 0.0;
                }
                currentSource = (int)sessionMinimized;
                openFile = (int)target;
                if (currentSource < 0)
                {
                    currentSource = 0;
                }
                if (openFile > width)
                {
                    openFile = width;
                }
                double num23 = (sessionSaved[(int)childCaption] - sessionSaved[(int)frameEnded]) / (target - sessionMinimized);
                double num24 = (sessionEnabled3[(int)childCaption] - sessionEnabled3[(int)frameEnded]) / (target - sessionMinimized);
                double num25 = (configValue[(int)childCaption] - configValue[(int)frameEnded]) / (target - sessionMinimized);
                double num26 = sessionSaved[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num23;
                double num27 = sessionEnabled3[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num24;
                double num28 = configValue[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num25;
                for (cleanDialog = currentSource; cleanDialog < openFile; cleanDialog++)
                {
                    num26 += num23;
                    num27 += num24;
                    num28 += num25;
                    queryAvailability[0] = (byte)(num26 * 255.0 + 0.5);
                    queryAvailability[1] = (byte)(num27 * 255.0 + 0.5);
                    queryAvailability[2] = (byte)(num28 * 255.0 + 0.5);
                    Buffer.BlockCopy(queryAvailability, 0, bitmap[y], cleanDialog * 4, 4);
                }
            }
        }
        internal static void UpdateEmulator(GraphicShading parentReason, PdfRenderingSurface sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfMatrix updateCommand = UpdateCommand(parentReason, activeAddress);
            if (updateCommand == null)
            {
                return;
            }
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (pdfCosArray.Length < 4)
            {
                return;
            }
            double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
            double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
            double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
            double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            double[] iosColorSpace = new double[2];
            double[] daughterId;
            byte[] colorData = new byte[4];
            colorData[3] = (byte)childCaption;
            PdfIntRenderingSurface pdfIntRenderingSurface = sessionEnabled as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                int[] bitmap = pdfIntRenderingSurface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        double num16 = j;
                        double num17 = i;
                        updateCommand.TransformPoint(ref num16, ref num17);
                        if (num16 >= elementAsNumber && num16 <= elementAsNumber2 && num17 >= elementAsNumber3 && num17 <= elementAsNumber4)
                        {
                            iosColorSpace[0] = num16;
                            iosColorSpace[1] = num17;
                            daughterId = parentReason.CalculateColor(iosColorSpace);
                            parentReason.ColorSpace.ConvertToRgb(daughterId, 0, colorData, 0, lineInitialized);
                            bitmap[i * width + j] = (childCaption << 24) + ((int)colorData[0] << 16) + ((int)colorData[1] << 8) + (int)colorData[2];
                        }
                    }
                }
                return;
            }
            PdfByteRenderingSurface pdfByteRenderingSurface = sessionEnabled as PdfByteRenderingSurface;
            if (pdfByteRenderingSurface != null)
            {
                byte[] bitmap2 = pdfByteRenderingSurface.Bitmap;
                for (int k = 0; k < height; k++)
                {
                    for (int l = 0; l < width; l++)
                    {
                        double num18 = l;
                        double num19 = k;
                        updateCommand.TransformPoint(ref num18, ref num19);
                        if (num18 >= elementAsNumber && num18 <= elementAsNumber2 && num19 >= elementAsNumber3 && num19 <= elementAsNumber4)
                        {
                            iosColorSpace[0] = num18;
                            iosColorSpace[1] = num19;
                            daughterId = parentReason.CalculateColor(iosColorSpace);
                            parentReason.ColorSpace.ConvertToRgb(daughterId, 0, colorData, 0, lineInitialized);
                            Buffer.BlockCopy(colorData, 0, bitmap2, (k * width + l) * 4, 4);
                        }
                    }
                }
            }
        }
        internal static void ToggleBitmap(GraphicShading parentReason, PdfRenderingSurface sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Coords] as PdfCosArray;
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
            PdfCosArray pdfCosArray2 = parentReason.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            double num3 = elementAsNumber3 - elementAsNumber;
            double num4 = elementAsNumber4 - elementAsNumber2;
            double num5 = num3 * num3 + num4 * num4;
            PdfMatrix pdfMatrix = new PdfMatrix(activeAddress);
            pdfMatrix.Invert();
            Array array = null;
            int num6 = 0;
            int num7 = 0;
            int num8 = 0;
            int num9 = 0;
            PdfIntRenderingSurface pdfIntRenderingSurface = sessionEnabled as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                array = pdfIntRenderingSurface.Bitmap;
                num9 = 3;
                num6 = 2;
                num7 = 1;
                num8 = 0;
            }
            else
            {
                PdfByteRenderingSurface pdfByteRenderingSurface = sessionEnabled as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {
                    num6 = 0;
                    num7 = 1;
                    num8 = 2;
                    num9 = 3;
                    array = pdfByteRenderingSurface.Bitmap;
                }
            }
            if (array != null)
            {
                double[] instance = new double[1];
                double[] array2;
                byte[] array3 = new byte[1024];
                byte[] instance2 = new byte[3];
                for (int i = 0; i < DirectoryHelper.parentReason; i++)
                {
                    instance[0] = (num2 - num) * (double)i / 256.0 + num;
                    array2 = parentReason.CalculateColor(instance);
                    parentReason.ColorSpace.ConvertToRgb(array2, 0, instance2, 0, lineInitialized);
                    array3[4 * i + num9] = (byte)childCaption;
                    array3[4 * i + num6] = instance2[0];
                    array3[4 * i + num7] = instance2[1];
                    array3[4 * i + num8] = instance2[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double num21 = k;
                        double num22 = j;
                        pdfMatrix.TransformPoint(ref num21, ref num22);
                        int num23 = (int)(((num21 - elementAsNumber) * num3 + (num22 - elementAsNumber2) * num4) / num5 * 255.0);
                        if (num23 < 0)
                        {
                            if (!parentReason.Extend[0])
                            {
                                continue;
                            }
                            num23 = 0;
                        }
                        else if (num23 >= DirectoryHelper.parentReason)
                        {
                            if (!parentReason.Extend[1])
                            {
                                continue;
                            }
                            num23 = 255;
                        }
                        Buffer.BlockCopy(array3, num23 * 4, array, (j * width + k) * 4, 4);
                    }
                }
            }
        }
        internal static void ViewDockingPane(GraphicShading parentReason, PdfRenderingSurface sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            PdfCosArray pdfCosArray = parentReason.CosShading[PdfNames.Coords] as PdfCosArray;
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
            PdfCosArray pdfCosArray2 = parentReason.CosShading[PdfNames.Domain] as PdfCosArray;
            if (pdfCosArray2 != null && pdfCosArray2.Length > 1)
            {
                num = pdfCosArray2.GetElementAsNumber(0);
                num2 = pdfCosArray2.GetElementAsNumber(1);
            }
            double num3 = (elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5) - (elementAsNumber3 - elementAsNumber6) * (elementAsNumber3 - elementAsNumber6);
            int width = sessionEnabled.Width;
            int height = sessionEnabled.Height;
            PdfMatrix pdfMatrix = new PdfMatrix(activeAddress);
            pdfMatrix.Invert();
            bool flag = false;
            if (elementAsNumber3 > elementAsNumber6)
            {
                if ((int)Math.Sqrt((elementAsNumber - elementAsNumber4) * (elementAsNumber - elementAsNumber4) + (elementAsNumber2 - elementAsNumber5) * (elementAsNumber2 - elementAsNumber5)) < elementAsNumber3 - elementAsNumber6)
                {
                    flag = true;
                }
            }
            Array array = null;
            int num6 = 0;
            int num7 = 0;
            int num8 = 0;
            int num9 = 0;
            PdfIntRenderingSurface pdfIntRenderingSurface = sessionEnabled as PdfIntRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                array = pdfIntRenderingSurface.Bitmap;
                num9 = 3;
                num6 = 2;
                num7 = 1;
                num8 = 0;
            }
            else
            {
                PdfByteRenderingSurface pdfByteRenderingSurface = sessionEnabled as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {
                    num6 = 0;
                    num7 = 1;
                    num8 = 2;
                    num9 = 3;
                    array = pdfByteRenderingSurface.Bitmap;
                }
            }
            if (array != null)
            {
                double[] instance = new double[1];
                double[] array2;
                byte[] array3 = new byte[1024];
                byte[] instance2 = new byte[3];
                for (int i = 0; i < DirectoryHelper.parentReason; i++)
                {
                    instance[0] = (num2 - num) * (double)i / 256.0 + num;
                    array2 = parentReason.CalculateColor(instance);
                    parentReason.ColorSpace.ConvertToRgb(array2, 0, instance2, 0, lineInitialized);
                    array3[4 * i + num9] = (byte)childCaption;
                    array3[4 * i + num6] = instance2[0];
                    array3[4 * i + num7] = instance2[1];
                    array3[4 * i + num8] = instance2[2];
                }
                for (int j = 0; j < height; j++)
                {
                    for (int k = 0; k < width; k++)
                    {
                        double num22 = (double)k;
                        double num23 = (double)j;
                        pdfMatrix.TransformPoint(ref num22, ref num23);
                        double num25 = -2.0 * ((num22 - elementAsNumber) * (elementAsNumber4 - elementAsNumber) + (num23 - elementAsNumber2) * (elementAsNumber5 - elementAsNumber2) + elementAsNumber3 * (elementAsNumber6 - elementAsNumber3));
                        double num26 = (num22 - elementAsNumber) * (num22 - elementAsNumber) + (num23 - elementAsNumber2) * (num23 - elementAsNumber2) - elementAsNumber3 * elementAsNumber3;
                        double num27;
                        int num29;
                        if (num3 == 0.0)
                        {
                            num27 = (0.0 - num26) / num25;
                        }
                        else
                        {
                            double num28 = num25 * num25 - 4.0 * num3 * num26;
                            if (num28 < 0.0)
                            {
                                continue;
                            }
                            double num33 = Math.Sqrt(num28);
                            double num34;
                            double num35;
                            if (num3 > 0.0)
                            {
                                num34 = (0.0 - num25 - num33) / (2.0 * num3);
                                num35 = (0.0 - num25 + num33) / (2.0 * num3);
                            }
                            else
                            {
                                num35 = (0.0 - num25 - num33) / (2.0 * num3);
                                num34 = (0.0 - num25 + num33) / (2.0 * num3);
                            }
                            if (flag)
                            {
                                if (num34 >= 0.0 || parentReason.Extend[0])
                                {
                                    num27 = num34;
                                }
                                else
                                {
                                    num27 = num35;
                                }
                            }
                            else if (num35 <= 1.0 || parentReason.Extend[1])
                            {
                                num27 = num35;
                            }
                            else
                            {
                                num27 = num34;
                            }
                            if (elementAsNumber3 + num27 * (elementAsNumber6 - elementAsNumber3) < 0.0)
                            {
                                continue;
                            }
                        }
                        num29 = (int)(num27 * 255.0);
                        if (num29 < 0)
                        {
                            if (!parentReason.Extend[0])
                            {
                                continue;
                            }
                            num29 = 0;
                        }
                        if (num29 >= DirectoryHelper.parentReason)
                        {
                            if (!parentReason.Extend[1])
                            {
                                continue;
                            }
                            num29 = 255;
                        }
                        Buffer.BlockCopy(array3, num29 * 4, array, (j * width + k) * 4, 4);
                    }
                }
            }
        }
        internal static void FormatEditor(GraphicShading parentReason, PdfRenderingSurface sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            ConfigScope configScope = new ConfigScope();
            if (!configScope.RebuildDirectory(parentReason))
            {
                return;
            }
            ComponentAttribute[] array = new ComponentAttribute[3]
            {
                new ComponentAttribute(),
                new ComponentAttribute(),
                new ComponentAttribute()
            };
            while (!configScope.OpenFile)
            {
                ComponentAttribute componentAttribute = new ComponentAttribute();
                int num = configScope.CleanDialog(componentAttribute, activeAddress, lineInitialized);
                if (num == 0)
                {
                    array[0] = componentAttribute;
                    for (int i = 1; i < 3; i++)
                    {
                        configScope.CleanDialog(array[i], activeAddress, lineInitialized);
                    }
                }
                else
                {
                    if (num == 1)
                    {
                        array[0] = array[1];
                    }
                    array[1] = array[2];
                    array[2] = componentAttribute;
                }
                ViewMethod(sessionEnabled, childCaption, array);
            }
        }
        internal static void DetachVector(GraphicShading parentReason, PdfRenderingSurface sessionEnabled, PdfMatrix activeAddress, int childCaption, int lineInitialized)
        {
            int num = (int)parentReason.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
            if (num < 2)
            {
                return;
            }
            ConfigScope configScope = new ConfigScope();
            if (!configScope.RebuildDirectory(parentReason))
            {
                return;
            }
            ComponentAttribute[] array = new ComponentAttribute[num * 2];
            int num12;
            int num13;
            int num15;
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new ComponentAttribute();
            }
            if (!configScope.ProcessCondition(array, 0, num, activeAddress, lineInitialized))
            {
                return;
            }
            num12 = 0;
            while (true)
            {
                num13 = num12 * num;
                int num14 = (1 - num12) * num;
                num15 = num14;
                if (!configScope.ProcessCondition(array, num14, num, activeAddress, lineInitialized))
                {
                    break;
                }
                ComponentAttribute[] array2 = new ComponentAttribute[3];
                for (int j = 1; j < num; j++)
                {
                    array2[0] = array[num13 + j];
                    array2[1] = array[num15 + j - 1];
                    array2[2] = array[num13 + j - 1];
                    ViewMethod(sessionEnabled, childCaption, array2);
                    array2[2] = array[num15 + j];
                    ViewMethod(sessionEnabled, childCaption, array2);
                }
                num12 = 1 - num12;
            }
        }
        private static void ViewMethod(PdfRenderingSurface parentReason, int sessionEnabled, ComponentAttribute[] activeAddress)
        {
            double sessionEnabled2 = activeAddress[0].sessionEnabled;
            double num = activeAddress[0].sessionEnabled;
            for (int i = 1; i < 3; i++)
            {
                if (sessionEnabled2 > activeAddress[i].sessionEnabled)
                {
                    sessionEnabled2 = activeAddress[i].sessionEnabled;
                }
                if (num < activeAddress[i].sessionEnabled)
                {
                    num = activeAddress[i].sessionEnabled;
                }
            }
            if (sessionEnabled2 == num)
            {
                return;
            }
            int num8 = (int)Math.Floor(sessionEnabled2);
            int num9 = (int)Math.Ceiling(num);
            if (num8 < 0)
            {
                num8 = 0;
            }
            int width = parentReason.Width;
            int height = parentReason.Height;
            byte[] queryAvailability = new byte[4];
            double[] hideAll = new double[3];
            double[] sessionSaved = new double[3];
            double[] sessionEnabled3 = new double[3];
            double[] configValue = new double[3];
            double sessionMinimized;
            double target;
            double frameEnded;
            double childCaption;
            int currentSource;
            int openFile;
            int cleanDialog;
            Array implementation = null;
            int sessionSelection = 0;
            int dockingAnalysis = 0;
            int frameMeasured = 0;
            int datePanel = 0;
            PdfIntRenderingSurface pdfIntRenderingSurface = parentReason as PdfIntRenderingSurface;
            PdfByteRenderingSurface pdfByteRenderingSurface;
            if (pdfIntRenderingSurface != null)
            {
                implementation = pdfIntRenderingSurface.Bitmap;
                datePanel = 3;
                sessionSelection = 2;
                dockingAnalysis = 1;
                frameMeasured = 0;
            }
            else
            {
                pdfByteRenderingSurface = parentReason as PdfByteRenderingSurface;
                if (pdfByteRenderingSurface != null)
                {
                    sessionSelection = 0;
                    dockingAnalysis = 1;
                    frameMeasured = 2;
                    datePanel = 3;
                    implementation = pdfByteRenderingSurface.Bitmap;
                }
            }
            queryAvailability[datePanel] = (byte)sessionEnabled;
            if (num9 >= height)
            {
                num9 = height - 1;
            }
            for (int y = num8; y <= num9; y++)
            {
                int num21 = 0;
                for (int i = 0; i < 3; i++)
                {
                    ComponentAttribute componentAttribute = activeAddress[i];
                    ComponentAttribute componentAttribute2 = activeAddress[(i + 1) % 3];
                    if (RemoveAddin(y, componentAttribute.parentReason, componentAttribute.sessionEnabled, componentAttribute2.parentReason, componentAttribute2.sessionEnabled, ref hideAll[num21]))
                    {
                        sessionSaved[num21] = componentAttribute.activeAddress + (componentAttribute2.activeAddress - componentAttribute.activeAddress) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        sessionEnabled3[num21] = componentAttribute.childCaption + (componentAttribute2.childCaption - componentAttribute.childCaption) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        configValue[num21] = componentAttribute.lineInitialized + (componentAttribute2.lineInitialized - componentAttribute.lineInitialized) * (y - componentAttribute.sessionEnabled) / (componentAttribute2.sessionEnabled - componentAttribute.sessionEnabled);
                        num21++;
                    }
                }
                if (num21 != 2)
                {
                    continue;
                }
                if (hideAll[0] < hideAll[1])
                {
                    sessionMinimized = Math.Floor(hideAll[0]);
                    target = Math.Ceiling(hideAll[1]);
                    frameEnded = 0.0;
                    childCaption = 1.0;
                }
                else
                {
                    sessionMinimized = Math.Floor(hideAll[1]);
                    target = Math.Ceiling(hideAll[0]);
                    frameEnded = 1.0;
                    childCaption = 0.0;
                }
                currentSource = (int)sessionMinimized;
                openFile = (int)target;
                if (currentSource < 0)
                {
                    currentSource = 0;
                }
                if (openFile > width)
                {
                    openFile = width;
                }
                double num23 = (sessionSaved[(int)childCaption] - sessionSaved[(int)frameEnded]) / (target - sessionMinimized);
                double num24 = (sessionEnabled3[(int)childCaption] - sessionEnabled3[(int)frameEnded]) / (target - sessionMinimized);
                double num25 = (configValue[(int)childCaption] - configValue[(int)frameEnded]) / (target - sessionMinimized);
                double num26 = sessionSaved[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num23;
                double num27 = sessionEnabled3[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num24;
                double num28 = configValue[(int)frameEnded] + ((double)currentSource - sessionMinimized) * num25;
                for (cleanDialog = currentSource; cleanDialog < openFile; cleanDialog++)
                {
                    num26 += num23;
                    num27 += num24;
                    num28 += num25;
                    queryAvailability[sessionSelection] = (byte)(num26 * 255.0 + 0.5);
                    queryAvailability[dockingAnalysis] = (byte)(num27 * 255.0 + 0.5);
                    queryAvailability[frameMeasured] = (byte)(num28 * 255.0 + 0.5);
                    Buffer.BlockCopy(queryAvailability, 0, implementation, (y * width + cleanDialog) * 4, 4);
                }
            }
        }
    }
}
