using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ViewSettings
    {
        internal const int wrapperMap = 256;

        private static PdfMatrix DisableDevice(GraphicShading wrapperMap, PdfMatrix rootLog)
        {
            PdfMatrix a = new PdfMatrix();
            var b = wrapperMap.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (b is object)
            {
                a = new PdfMatrix(b.GetElementAsNumber(0), b.GetElementAsNumber(1), b.GetElementAsNumber(2), b.GetElementAsNumber(3), b.GetElementAsNumber(4), b.GetElementAsNumber(5));
            }

            var k = new PdfMatrix(rootLog);
            k.Invert();
            var c = new PdfMatrix(a);
            c.Invert();
            k.Multiply(c, true);
            return k;
        }

        private static bool SaveLine(int wrapperMap, double rootLog, double nextPath, double windowPosition, double managerPosition, ref double nextCaption)
        {
            if (nextPath == managerPosition)
            {
                return false;
            }

            if (nextPath < managerPosition)
            {
                if (wrapperMap < nextPath || wrapperMap > managerPosition)
                {
                    return false;
                }
            }
            else
            {
                if (wrapperMap < managerPosition || wrapperMap > nextPath)
                {
                    return false;
                }
            }

            nextCaption = rootLog + (windowPosition - rootLog) * (wrapperMap - nextPath) / (managerPosition - nextPath);
            return true;
        }

        private static void CheckXmlFile(PdfStripRenderingSurface<int> wrapperMap, int rootLog, NetworkSettings[] nextPath)
        {
            double minimum = nextPath[0].rootLog;
            double maximim = nextPath[0].rootLog;
            for (int i = 1; i < 3; i++)
            {
                if (minimum > nextPath[i].rootLog)
                {
                    minimum = nextPath[i].rootLog;
                }

                if (maximim < nextPath[i].rootLog)
                {
                    maximim = nextPath[i].rootLog;
                }
            }

            if (minimum == maximim)
            {
                return;
            }

            int start = (int)System.Math.Floor(minimum);
            int end = (int)System.Math.Ceiling(maximim);
            if (start < 0)
            {
                start = 0;
            }

            int splitCount = wrapperMap.Width;
            int height = wrapperMap.Height;
            byte[] bytes = new byte[4];

            double[] n1 = new double[3];
            double[] s1 = new double[3];
            double[] s2 = new double[3];
            double[] s3 = new double[3];
            int off1 = 2;
            int off2 = 1;
            int off3 = 0;
            int off4 = 3;
            int[][] bitmap = wrapperMap.Bitmap;
            bytes[off4] = (byte)rootLog;

            if (end >= height)
            {
                end = height - 1;
            }

            for (int y = start; y <= end; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    var s = nextPath[i];
                    var sn = nextPath[(i + 1) % 3];
                    if (SaveLine(y, s.wrapperMap, s.rootLog, sn.wrapperMap, sn.rootLog, ref n1[count]))
                    {
                        s1[count] = s.nextPath + (sn.nextPath - s.nextPath) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        s2[count] = s.windowPosition + (sn.windowPosition - s.windowPosition) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        s3[count] = s.managerPosition + (sn.managerPosition - s.managerPosition) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int x1, x2, im1, im2;
                    if (n1[0] < n1[1])
                    {
                        x1 = (int)System.Math.Floor(n1[0]);
                        x2 = (int)System.Math.Ceiling(n1[1]);
                        im1 = 0;
                        im2 = 1;
                    }
                    else
                    {
                        x1 = (int)System.Math.Floor(n1[1]);
                        x2 = (int)System.Math.Ceiling(n1[0]);
                        im1 = 1;
                        im2 = 0;
                    }

                    int s = x1;
                    int e = x2;
                    if (s < 0)
                    {
                        s = 0;
                    }

                    if (e > splitCount)
                    {
                        e = splitCount;
                    }

                    double v1 = (s1[im2] - s1[im1]) / (x2 - x1);
                    double v2 = (s2[im2] - s2[im1]) / (x2 - x1);
                    double v3 = (s3[im2] - s3[im1]) / (x2 - x1);
                    double p1 = s1[im1] + (s - x1) * v1;
                    double p2 = s2[im1] + (s - x1) * v2;
                    double p3 = s3[im1] + (s - x1) * v3;
                    for (int x = s; x < e; x++)
                    {
                        p1 += v1;
                        p2 += v2;
                        p3 += v3;
                        bytes[off1] = (byte)(p1 * 255 + 0.5);
                        bytes[off2] = (byte)(p2 * 255 + 0.5);
                        bytes[off3] = (byte)(p3 * 255 + 0.5);
                        System.Buffer.BlockCopy(bytes, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        private static void CheckXmlFile(PdfStripRenderingSurface<byte> wrapperMap, int rootLog, NetworkSettings[] nextPath)
        {
            double minimum = nextPath[0].rootLog;
            double maximim = nextPath[0].rootLog;
            for (int i = 1; i < 3; i++)
            {
                if (minimum > nextPath[i].rootLog)
                {
                    minimum = nextPath[i].rootLog;
                }

                if (maximim < nextPath[i].rootLog)
                {
                    maximim = nextPath[i].rootLog;
                }
            }

            if (minimum == maximim)
            {
                return;
            }

            int start = (int)System.Math.Floor(minimum);
            int end = (int)System.Math.Ceiling(maximim);
            if (start < 0)
            {
                start = 0;
            }

            int splitCount = wrapperMap.Width;
            int height = wrapperMap.Height;
            byte[] bytes = new byte[4];

            double[] n1 = new double[3];
            double[] s1 = new double[3];
            double[] s2 = new double[3];
            double[] s3 = new double[3];
            int off1 = 0;
            int off2 = 1;
            int off3 = 2;
            int off4 = 3;
            var bitmap = wrapperMap.Bitmap;
            bytes[off4] = (byte)rootLog;

            if (end >= height)
            {
                end = height - 1;
            }

            for (int y = start; y <= end; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    var s = nextPath[i];
                    var sn = nextPath[(i + 1) % 3];
                    if (SaveLine(y, s.wrapperMap, s.rootLog, sn.wrapperMap, sn.rootLog, ref n1[count]))
                    {
                        s1[count] = s.nextPath + (sn.nextPath - s.nextPath) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        s2[count] = s.windowPosition + (sn.windowPosition - s.windowPosition) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        s3[count] = s.managerPosition + (sn.managerPosition - s.managerPosition) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int x1, x2, im1, im2;
                    if (n1[0] < n1[1])
                    {
                        x1 = (int)System.Math.Floor(n1[0]);
                        x2 = (int)System.Math.Ceiling(n1[1]);
                        im1 = 0;
                        im2 = 1;
                    }
                    else
                    {
                        x1 = (int)System.Math.Floor(n1[1]);
                        x2 = (int)System.Math.Ceiling(n1[0]);
                        im1 = 1;
                        im2 = 0;
                    }

                    int s = x1;
                    int e = x2;
                    if (s < 0)
                    {
                        s = 0;
                    }

                    if (e > splitCount)
                    {
                        e = splitCount;
                    }

                    double v1 = (s1[im2] - s1[im1]) / (x2 - x1);
                    double v2 = (s2[im2] - s2[im1]) / (x2 - x1);
                    double v3 = (s3[im2] - s3[im1]) / (x2 - x1);
                    double p1 = s1[im1] + (s - x1) * v1;
                    double p2 = s2[im1] + (s - x1) * v2;
                    double p3 = s3[im1] + (s - x1) * v3;
                    for (int x = s; x < e; x++)
                    {
                        p1 += v1;
                        p2 += v2;
                        p3 += v3;
                        bytes[off1] = (byte)(p1 * 255 + 0.5);
                        bytes[off2] = (byte)(p2 * 255 + 0.5);
                        bytes[off3] = (byte)(p3 * 255 + 0.5);
                        System.Buffer.BlockCopy(bytes, 0, bitmap[y], x * 4, 4);
                    }
                }
            }
        }

        internal static void PrintServer(GraphicShading wrapperMap, PdfStripRenderingSurface<int> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var uj = DisableDevice(wrapperMap, nextPath);
            if (uj == null)
            {
                return;
            }

            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double domainMinX = domain.GetElementAsNumber(0);
            double domainMaxX = domain.GetElementAsNumber(1);
            double domainMinY = domain.GetElementAsNumber(2);
            double domainMaxY = domain.GetElementAsNumber(3);
            int width = rootLog.Width;
            int height = rootLog.Height;
            double[] c = new double[2];
            byte[] bytes = new byte[4];
            bytes[3] = (byte)windowPosition;
            var bitmap = rootLog.Bitmap;
            for (int syi = 0; syi < height; syi++)
            {
                for (int sxi = 0; sxi < width; sxi++)
                {
                    double sx = sxi;
                    double sy = syi;
                    uj.TransformPoint(ref sx, ref sy);
                    if (sx < domainMinX || sx > domainMaxX || sy < domainMinY || sy > domainMaxY)
                    {
                        continue;
                    }

                    c[0] = sx;
                    c[1] = sy;
                    var tempResult = wrapperMap.CalculateColor(c);
                    wrapperMap.ColorSpace.ConvertToRgb(tempResult, 0, bytes, 0, managerPosition);
                    bitmap[syi][sxi] = (windowPosition << 24) + (bytes[0] << 16) + (bytes[1] << 8) + bytes[2];
                }
            }
        }

        internal static void PrintServer(GraphicShading wrapperMap, PdfStripRenderingSurface<byte> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var uj = DisableDevice(wrapperMap, nextPath);
            if (uj == null)
            {
                return;
            }

            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double domainMinX = domain.GetElementAsNumber(0);
            double domainMaxX = domain.GetElementAsNumber(1);
            double domainMinY = domain.GetElementAsNumber(2);
            double domainMaxY = domain.GetElementAsNumber(3);
            int width = rootLog.Width;
            int height = rootLog.Height;
            double[] c = new double[2];
            byte[] bytes = new byte[4];
            bytes[3] = (byte)windowPosition;
            var bitmap = rootLog.Bitmap;
            for (int syi = 0; syi < height; syi++)
            {
                for (int sxi = 0; sxi < width; sxi++)
                {
                    double sx = sxi;
                    double sy = syi;
                    uj.TransformPoint(ref sx, ref sy);
                    if (sx < domainMinX || sx > domainMaxX || sy < domainMinY || sy > domainMaxY)
                    {
                        continue;
                    }

                    c[0] = sx;
                    c[1] = sy;
                    var tempResult = wrapperMap.CalculateColor(c);
                    wrapperMap.ColorSpace.ConvertToRgb(tempResult, 0, bytes, 0, managerPosition);
                    System.Buffer.BlockCopy(bytes, 0, bitmap[syi], sxi * 4, 4);
                }
            }
        }

        internal static void ProcessDeployment(GraphicShading wrapperMap, PdfStripRenderingSurface<int> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var coords = wrapperMap.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double x2 = coords.GetElementAsNumber(2);
            double y2 = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is object)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = rootLog.Width;
            int height = rootLog.Height;
            double dx = x2 - x1;
            double dy = y2 - y1;
            double den = dx * dx + dy * dy;
            PdfMatrix newMatrix = new PdfMatrix(nextPath);
            newMatrix.Invert();
            int[][] bitmap = rootLog.Bitmap;
            int offTemp = 3;
            int off2 = 2;
            int off1 = 1;
            int off0 = 0;
            double[] rtTemp = new double[1];
            double[] temp;
            byte[] line = new byte[ViewSettings.wrapperMap * 4];
            byte[] cbytes = new byte[3];
            for (int i = 0; i < ViewSettings.wrapperMap; i++)
            {
                rtTemp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                temp = wrapperMap.CalculateColor(rtTemp);
                wrapperMap.ColorSpace.ConvertToRgb(temp, 0, cbytes, 0, managerPosition);
                line[4 * i + offTemp] = (byte)windowPosition;
                line[4 * i + off2] = cbytes[0];
                line[4 * i + off1] = cbytes[1];
                line[4 * i + off0] = cbytes[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double ttx = u;
                    double tty = v;
                    newMatrix.TransformPoint(ref ttx, ref tty);
                    int idx = (int)((((ttx - x1) * dx) + ((tty - y1) * dy)) / den * 255);
                    if (idx < 0)
                    {
                        if (!wrapperMap.Extend[0])
                        {
                            continue;
                        }

                        idx = 0;
                    }
                    else if (idx >= ViewSettings.wrapperMap)
                    {
                        if (!wrapperMap.Extend[1])
                        {
                            continue;
                        }

                        idx = 255;
                    }

                    System.Buffer.BlockCopy(line, idx * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        internal static void ProcessDeployment(GraphicShading wrapperMap, PdfStripRenderingSurface<byte> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var coords = wrapperMap.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double x2 = coords.GetElementAsNumber(2);
            double y2 = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is object)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = rootLog.Width;
            int height = rootLog.Height;
            double dx = x2 - x1;
            double dy = y2 - y1;
            double den = dx * dx + dy * dy;
            PdfMatrix newMatrix = new PdfMatrix(nextPath);
            newMatrix.Invert();
            int off0 = 0;
            int off1 = 1;
            int off2 = 2;
            int offTemp = 3;
            byte[][] bitmap = rootLog.Bitmap;
            double[] rtTemp = new double[1];
            double[] temp;
            byte[] line = new byte[ViewSettings.wrapperMap * 4];
            byte[] cbytes = new byte[3];
            for (int i = 0; i < ViewSettings.wrapperMap; i++)
            {
                rtTemp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                temp = wrapperMap.CalculateColor(rtTemp);
                wrapperMap.ColorSpace.ConvertToRgb(temp, 0, cbytes, 0, managerPosition);
                line[4 * i + offTemp] = (byte)windowPosition;
                line[4 * i + off0] = cbytes[0];
                line[4 * i + off1] = cbytes[1];
                line[4 * i + off2] = cbytes[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double ttx = u;
                    double tty = v;
                    newMatrix.TransformPoint(ref ttx, ref tty);
                    int idx = (int)((((ttx - x1) * dx) + ((tty - y1) * dy)) / den * 255);
                    if (idx < 0)
                    {
                        if (!wrapperMap.Extend[0])
                        {
                            continue;
                        }

                        idx = 0;
                    }
                    else if (idx >= ViewSettings.wrapperMap)
                    {
                        if (!wrapperMap.Extend[1])
                        {
                            continue;
                        }

                        idx = 255;
                    }

                    System.Buffer.BlockCopy(line, idx * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        internal static void QuoteTextFile(GraphicShading wrapperMap, PdfStripRenderingSurface<int> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var coords = wrapperMap.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double x2 = coords.GetElementAsNumber(3);
            double y2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is object)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double new0 = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);
            int width = rootLog.Width;
            int height = rootLog.Height;
            PdfMatrix mj = new PdfMatrix(nextPath);
            mj.Invert();
            bool flag = false;
            if (r1 > r2)
            {
                if (((int)(System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)))) < r1 - r2)
                {
                    flag = true;
                }
            }

            int off2 = 2;
            int off1 = 1;
            int off0 = 0;
            int offTemp = 3;
            int[][] bitmap = rootLog.Bitmap;
            double[] rtTemp = new double[1];
            double[] temp;
            byte[] line = new byte[ViewSettings.wrapperMap * 4];
            byte[] cbytes = new byte[3];
            for (int i = 0; i < ViewSettings.wrapperMap; i++)
            {
                rtTemp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                temp = wrapperMap.CalculateColor(rtTemp);
                wrapperMap.ColorSpace.ConvertToRgb(temp, 0, cbytes, 0, managerPosition);
                line[4 * i + offTemp] = (byte)windowPosition;
                line[4 * i + off2] = cbytes[0];
                line[4 * i + off1] = cbytes[1];
                line[4 * i + off0] = cbytes[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double ttx = u;
                    double tty = v;
                    mj.TransformPoint(ref ttx, ref tty);
                    double new1 = -2.0 * ((ttx - x1) * (x2 - x1) + (tty - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double new2 = ((ttx - x1) * (ttx - x1)) + ((tty - y1) * (tty - y1)) - r1 * r1;
                    double s;
                    if (new0 == 0)
                    {
                        s = -new2 / new1;
                    }
                    else
                    {
                        double th = new1 * new1 - 4 * new0 * new2;
                        if (th < 0)
                        {
                            continue;
                        }

                        double denominator = System.Math.Sqrt(th);
                        double s0, s1;
                        if (new0 > 0)
                        {
                            s0 = (-new1 - denominator) / (2 * new0);
                            s1 = (-new1 + denominator) / (2 * new0);
                        }
                        else
                        {
                            s1 = (-new1 - denominator) / (2 * new0);
                            s0 = (-new1 + denominator) / (2 * new0);
                        }

                        if (flag)
                        {
                            if (s0 < 0 && !wrapperMap.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s0;
                            }
                        }
                        else
                        {
                            if (s1 > 1 && !wrapperMap.Extend[1])
                            {
                                s = s0;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;
                        }
                    }

                    int idx = (int)(s * 255);
                    if (idx < 0)
                    {
                        if (!wrapperMap.Extend[0])
                        {
                            continue;
                        }

                        idx = 0;
                    }

                    if (idx >= ViewSettings.wrapperMap)
                    {
                        if (!wrapperMap.Extend[1])
                        {
                            continue;
                        }

                        idx = 255;
                    }

                    System.Buffer.BlockCopy(line, idx * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        internal static void QuoteTextFile(GraphicShading wrapperMap, PdfStripRenderingSurface<byte> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var coords = wrapperMap.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double x2 = coords.GetElementAsNumber(3);
            double y2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is object)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double new0 = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);
            int width = rootLog.Width;
            int height = rootLog.Height;
            PdfMatrix mj = new PdfMatrix(nextPath);
            mj.Invert();
            bool flag = false;
            if (r1 > r2)
            {
                if (((int)(System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)))) < r1 - r2)
                {
                    flag = true;
                }
            }

            int off0 = 0;
            int off1 = 1;
            int off2 = 2;
            int offTemp = 3;
            byte[][] bitmap = rootLog.Bitmap;
            double[] rtTemp = new double[1];
            double[] temp;
            byte[] line = new byte[ViewSettings.wrapperMap * 4];
            byte[] cbytes = new byte[3];
            for (int i = 0; i < ViewSettings.wrapperMap; i++)
            {
                rtTemp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                temp = wrapperMap.CalculateColor(rtTemp);
                wrapperMap.ColorSpace.ConvertToRgb(temp, 0, cbytes, 0, managerPosition);
                line[4 * i + offTemp] = (byte)windowPosition;
                line[4 * i + off0] = cbytes[0];
                line[4 * i + off1] = cbytes[1];
                line[4 * i + off2] = cbytes[2];
            }

            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    double ttx = u;
                    double tty = v;
                    mj.TransformPoint(ref ttx, ref tty);
                    double new1 = -2.0 * ((ttx - x1) * (x2 - x1) + (tty - y1) * (y2 - y1) + r1 * (r2 - r1));
                    double new2 = ((ttx - x1) * (ttx - x1)) + ((tty - y1) * (tty - y1)) - r1 * r1;
                    double s;
                    if (new0 == 0)
                    {
                        s = -new2 / new1;
                    }
                    else
                    {
                        double th = new1 * new1 - 4 * new0 * new2;
                        if (th < 0)
                        {
                            continue;
                        }

                        double denominator = System.Math.Sqrt(th);
                        double s0, s1;
                        if (new0 > 0)
                        {
                            s0 = (-new1 - denominator) / (2 * new0);
                            s1 = (-new1 + denominator) / (2 * new0);
                        }
                        else
                        {
                            s1 = (-new1 - denominator) / (2 * new0);
                            s0 = (-new1 + denominator) / (2 * new0);
                        }

                        if (flag)
                        {
                            if (s0 < 0 && !wrapperMap.Extend[0])
                            {
                                s = s1;
                            }
                            else
                            {
                                s = s0;
                            }
                        }
                        else
                        {
                            if (s1 > 1 && !wrapperMap.Extend[1])
                            {
                                s = s0;
                            }
                            else
                            {
                                s = s1;
                            }
                        }

                        if (r1 + s * (r2 - r1) < 0)
                        {
                            continue;
                        }
                    }

                    int idx = (int)(s * 255);
                    if (idx < 0)
                    {
                        if (!wrapperMap.Extend[0])
                        {
                            continue;
                        }

                        idx = 0;
                    }

                    if (idx >= ViewSettings.wrapperMap)
                    {
                        if (!wrapperMap.Extend[1])
                        {
                            continue;
                        }

                        idx = 255;
                    }

                    System.Buffer.BlockCopy(line, idx * 4, bitmap[v], u * 4, 4);
                }
            }
        }

        internal static void ShowMenu(GraphicShading wrapperMap, PdfStripRenderingSurface<int> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            ImageInfo p0 = new ImageInfo();
            if (!p0.DisableMenuItem(wrapperMap))
            {
                return;
            }

            NetworkSettings[] p_s = new NetworkSettings[] { new NetworkSettings(), new NetworkSettings(), new NetworkSettings() };
            while (!p0.IncreaseAspect)
            {
                NetworkSettings p_new = new NetworkSettings();
                int s1 = p0.NavigateMethod(p_new, nextPath, managerPosition);
                if (s1 == 0)
                {
                    p_s[0] = p_new;
                    for (int i = 1; i < 3; i++)
                    {
                        p0.NavigateMethod(p_s[i], nextPath, managerPosition);
                    }
                }
                else
                {
                    if (s1 == 1)
                    {
                        p_s[0] = p_s[1];
                    }

                    p_s[1] = p_s[2];
                    p_s[2] = p_new;
                }

                CheckXmlFile(rootLog, windowPosition, p_s);
            }
        }

        internal static void ShowMenu(GraphicShading wrapperMap, PdfStripRenderingSurface<byte> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            ImageInfo p0 = new ImageInfo();
            if (!p0.DisableMenuItem(wrapperMap))
            {
                return;
            }

            NetworkSettings[] p_s = new NetworkSettings[] { new NetworkSettings(), new NetworkSettings(), new NetworkSettings() };
            while (!p0.IncreaseAspect)
            {
                NetworkSettings p_new = new NetworkSettings();
                int s1 = p0.NavigateMethod(p_new, nextPath, managerPosition);
                if (s1 == 0)
                {
                    p_s[0] = p_new;
                    for (int i = 1; i < 3; i++)
                    {
                        p0.NavigateMethod(p_s[i], nextPath, managerPosition);
                    }
                }
                else
                {
                    if (s1 == 1)
                    {
                        p_s[0] = p_s[1];
                    }

                    p_s[1] = p_s[2];
                    p_s[2] = p_new;
                }

                CheckXmlFile(rootLog, windowPosition, p_s);
            }
        }

        internal static void SelectStore(GraphicShading wrapperMap, PdfStripRenderingSurface<int> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            int p_t = (int)wrapperMap.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (p_t < 2)
            {
                return;
            }

            ImageInfo p0 = new ImageInfo();
            if (!p0.DisableMenuItem(wrapperMap))
            {
                return;
            }

            NetworkSettings[] p_s = new NetworkSettings[p_t * 2];
            for (int i = 0; i < p_s.Length; i++)
            {
                p_s[i] = new NetworkSettings();
            }

            if (!p0.UpdateTemplate(p_s, 0, p_t, nextPath, managerPosition))
            {
                return;
            }

            int p0j = 0;
            int p1j, p2;
            while (true)
            {
                p1j = p0j * p_t;
                p2 = (1 - p0j) * p_t;
                if (!p0.UpdateTemplate(p_s, p2, p_t, nextPath, managerPosition))
                {
                    return;
                }

                NetworkSettings[] p_s1 = new NetworkSettings[3];
                for (int i = 1; i < p_t; i++)
                {
                    p_s1[0] = p_s[p1j + i];
                    p_s1[1] = p_s[p2 + i - 1];
                    p_s1[2] = p_s[p1j + i - 1];
                    CheckXmlFile(rootLog, windowPosition, p_s1);
                    p_s1[2] = p_s[p2 + i];
                    CheckXmlFile(rootLog, windowPosition, p_s1);
                }

                p0j = 1 - p0j;
            }
        }

        internal static void SelectStore(GraphicShading wrapperMap, PdfStripRenderingSurface<byte> rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            int p_t = (int)wrapperMap.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (p_t < 2)
            {
                return;
            }

            ImageInfo p0 = new ImageInfo();
            if (!p0.DisableMenuItem(wrapperMap))
            {
                return;
            }

            NetworkSettings[] p_s = new NetworkSettings[p_t * 2];
            for (int i = 0; i < p_s.Length; i++)
            {
                p_s[i] = new NetworkSettings();
            }

            if (!p0.UpdateTemplate(p_s, 0, p_t, nextPath, managerPosition))
            {
                return;
            }

            int p0j = 0;
            int p1j, p2;
            while (true)
            {
                p1j = p0j * p_t;
                p2 = (1 - p0j) * p_t;
                if (!p0.UpdateTemplate(p_s, p2, p_t, nextPath, managerPosition))
                {
                    return;
                }

                NetworkSettings[] p_s1 = new NetworkSettings[3];
                for (int i = 1; i < p_t; i++)
                {
                    p_s1[0] = p_s[p1j + i];
                    p_s1[1] = p_s[p2 + i - 1];
                    p_s1[2] = p_s[p1j + i - 1];
                    CheckXmlFile(rootLog, windowPosition, p_s1);
                    p_s1[2] = p_s[p2 + i];
                    CheckXmlFile(rootLog, windowPosition, p_s1);
                }

                p0j = 1 - p0j;
            }
        }

        internal static void PrintServer(GraphicShading wrapperMap, PdfRenderingSurface rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var uj = DisableDevice(wrapperMap, nextPath);
            if (uj == null)
            {
                return;
            }

            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (domain.Length < 4)
            {
                return;
            }

            double domainMinX = domain.GetElementAsNumber(0);
            double domainMaxX = domain.GetElementAsNumber(1);
            double domainMinY = domain.GetElementAsNumber(2);
            double domainMaxY = domain.GetElementAsNumber(3);
            int width = rootLog.Width;
            int height = rootLog.Height;
            double[] c = new double[2];
            byte[] bytes = new byte[4];
            bytes[3] = (byte)windowPosition;
            PdfIntRenderingSurface tempIntPlane = rootLog as PdfIntRenderingSurface;
            int[] bitmap;
            if (tempIntPlane is object)
            {
                bitmap = tempIntPlane.Bitmap;
                for (int yi = 0; yi < height; yi++)
                {
                    for (int xi = 0; xi < width; xi++)
                    {
                        double sx = xi;
                        double sy = yi;
                        uj.TransformPoint(ref sx, ref sy);
                        if (sx < domainMinX || sx > domainMaxX || sy < domainMinY || sy > domainMaxY)
                        {
                            continue;
                        }

                        c[0] = sx;
                        c[1] = sy;
                        var colors = wrapperMap.CalculateColor(c);
                        wrapperMap.ColorSpace.ConvertToRgb(colors, 0, bytes, 0, managerPosition);
                        bitmap[yi * width + xi] = (windowPosition << 24) + (bytes[0] << 16) + (bytes[1] << 8) + bytes[2];
                    }
                }

                return;
            }

            PdfByteRenderingSurface tempBytePlane = rootLog as PdfByteRenderingSurface;
            if (tempBytePlane is object)
            {
                byte[] bitmap0 = tempBytePlane.Bitmap;
                for (int yi = 0; yi < height; yi++)
                {
                    for (int xi = 0; xi < width; xi++)
                    {
                        double sx = xi;
                        double sy = yi;
                        uj.TransformPoint(ref sx, ref sy);
                        if (sx < domainMinX || sx > domainMaxX || sy < domainMinY || sy > domainMaxY)
                        {
                            continue;
                        }

                        c[0] = sx;
                        c[1] = sy;
                        var colors = wrapperMap.CalculateColor(c);
                        wrapperMap.ColorSpace.ConvertToRgb(colors, 0, bytes, 0, managerPosition);
                        System.Buffer.BlockCopy(bytes, 0, bitmap0, (yi * width + xi) * 4, 4);
                    }
                }
            }
        }

        internal static void ProcessDeployment(GraphicShading wrapperMap, PdfRenderingSurface rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var coords = wrapperMap.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 4)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double x2 = coords.GetElementAsNumber(2);
            double y2 = coords.GetElementAsNumber(3);
            double domainStart = 0;
            double domainEnd = 1;
            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is object)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            int width = rootLog.Width;
            int height = rootLog.Height;
            double dx = x2 - x1;
            double dy = y2 - y1;
            double den = dx * dx + dy * dy;
            PdfMatrix newMatrix = new PdfMatrix(nextPath);
            newMatrix.Invert();
            System.Array bitmap = null;
            int off0 = 0;
            int off1 = 0;
            int off2 = 0;
            int offTemp = 0;
            PdfIntRenderingSurface intPlane = rootLog as PdfIntRenderingSurface;
            if (intPlane is object)
            {
                bitmap = intPlane.Bitmap;
                offTemp = 3;
                off0 = 2;
                off1 = 1;
                off2 = 0;
            }
            else
            {
                PdfByteRenderingSurface bytePlane = rootLog as PdfByteRenderingSurface;
                if (bytePlane is object)
                {
                    off0 = 0;
                    off1 = 1;
                    off2 = 2;
                    offTemp = 3;
                    bitmap = bytePlane.Bitmap;
                }
            }

            if (bitmap is object)
            {
                double[] rtTemp = new double[1];
                double[] temp;
                byte[] line = new byte[ViewSettings.wrapperMap * 4];
                byte[] cbytes = new byte[3];
                for (int i = 0; i < ViewSettings.wrapperMap; i++)
                {
                    rtTemp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                    temp = wrapperMap.CalculateColor(rtTemp);
                    wrapperMap.ColorSpace.ConvertToRgb(temp, 0, cbytes, 0, managerPosition);
                    line[4 * i + offTemp] = (byte)windowPosition;
                    line[4 * i + off0] = cbytes[0];
                    line[4 * i + off1] = cbytes[1];
                    line[4 * i + off2] = cbytes[2];
                }

                for (int v = 0; v < height; v++)
                {
                    for (int u = 0; u < width; u++)
                    {
                        double ttx = u;
                        double tty = v;
                        newMatrix.TransformPoint(ref ttx, ref tty);
                        int idx = (int)((((ttx - x1) * dx) + ((tty - y1) * dy)) / den * 255);
                        if (idx < 0)
                        {
                            if (!wrapperMap.Extend[0])
                            {
                                continue;
                            }

                            idx = 0;
                        }
                        else if (idx >= ViewSettings.wrapperMap)
                        {
                            if (!wrapperMap.Extend[1])
                            {
                                continue;
                            }

                            idx = 255;
                        }

                        System.Buffer.BlockCopy(line, idx * 4, bitmap, (v * width + u) * 4, 4);
                    }
                }
            }
        }

        internal static void QuoteTextFile(GraphicShading wrapperMap, PdfRenderingSurface rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            var coords = wrapperMap.CosShading[PdfNames.Coords] as PdfCosArray;
            if (coords == null || coords.Length < 6)
            {
                return;
            }

            double x1 = coords.GetElementAsNumber(0);
            double y1 = coords.GetElementAsNumber(1);
            double r1 = coords.GetElementAsNumber(2);
            double x2 = coords.GetElementAsNumber(3);
            double y2 = coords.GetElementAsNumber(4);
            double r2 = coords.GetElementAsNumber(5);
            double domainStart = 0;
            double domainEnd = 1;
            var domain = wrapperMap.CosShading[PdfNames.Domain] as PdfCosArray;
            if (domain is object)
            {
                if (domain.Length > 1)
                {
                    domainStart = domain.GetElementAsNumber(0);
                    domainEnd = domain.GetElementAsNumber(1);
                }
            }

            double new0 = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);
            int width = rootLog.Width;
            int height = rootLog.Height;
            PdfMatrix mj = new PdfMatrix(nextPath);
            mj.Invert();
            bool flag = false;
            if (r1 > r2)
            {
                if (((int)(System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)))) < r1 - r2)
                {
                    flag = true;
                }
            }

            System.Array bitmap = null;
            int off0 = 0;
            int off1 = 0;
            int off2 = 0;
            int offTemp = 0;
            PdfIntRenderingSurface intPlane = rootLog as PdfIntRenderingSurface;
            if (intPlane is object)
            {
                bitmap = intPlane.Bitmap;
                offTemp = 3;
                off0 = 2;
                off1 = 1;
                off2 = 0;
            }
            else
            {
                PdfByteRenderingSurface bytePlane = rootLog as PdfByteRenderingSurface;
                if (bytePlane is object)
                {
                    off0 = 0;
                    off1 = 1;
                    off2 = 2;
                    offTemp = 3;
                    bitmap = bytePlane.Bitmap;
                }
            }

            if (bitmap is object)
            {
                double[] rtTemp = new double[1];
                double[] temp;
                byte[] line = new byte[ViewSettings.wrapperMap * 4];
                byte[] cbytes = new byte[3];
                for (int i = 0; i < ViewSettings.wrapperMap; i++)
                {
                    rtTemp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
                    temp = wrapperMap.CalculateColor(rtTemp);
                    wrapperMap.ColorSpace.ConvertToRgb(temp, 0, cbytes, 0, managerPosition);
                    line[4 * i + offTemp] = (byte)windowPosition;
                    line[4 * i + off0] = cbytes[0];
                    line[4 * i + off1] = cbytes[1];
                    line[4 * i + off2] = cbytes[2];
                }

                for (int v = 0; v < height; v++)
                {
                    for (int u = 0; u < width; u++)
                    {
                        double ttx = u;
                        double tty = v;
                        mj.TransformPoint(ref ttx, ref tty);
                        double new1 = -2.0 * ((ttx - x1) * (x2 - x1) + (tty - y1) * (y2 - y1) + r1 * (r2 - r1));
                        double new2 = ((ttx - x1) * (ttx - x1)) + ((tty - y1) * (tty - y1)) - r1 * r1;
                        double s;
                        if (new0 == 0)
                        {
                            s = -new2 / new1;
                        }
                        else
                        {
                            double th = new1 * new1 - 4 * new0 * new2;
                            if (th < 0)
                            {
                                continue;
                            }

                            double denominator = System.Math.Sqrt(th);
                            double s0, s1;
                            if (new0 > 0)
                            {
                                s0 = (-new1 - denominator) / (2 * new0);
                                s1 = (-new1 + denominator) / (2 * new0);
                            }
                            else
                            {
                                s1 = (-new1 - denominator) / (2 * new0);
                                s0 = (-new1 + denominator) / (2 * new0);
                            }

                            if (flag)
                            {
                                if (s0 < 0 && !wrapperMap.Extend[0])
                                {
                                    s = s1;
                                }
                                else
                                {
                                    s = s0;
                                }
                            }
                            else
                            {
                                if (s1 > 1 && !wrapperMap.Extend[1])
                                {
                                    s = s0;
                                }
                                else
                                {
                                    s = s1;
                                }
                            }

                            if (r1 + s * (r2 - r1) < 0)
                            {
                                continue;
                            }
                        }

                        int idx = (int)(s * 255);
                        if (idx < 0)
                        {
                            if (!wrapperMap.Extend[0])
                            {
                                continue;
                            }

                            idx = 0;
                        }

                        if (idx >= ViewSettings.wrapperMap)
                        {
                            if (!wrapperMap.Extend[1])
                            {
                                continue;
                            }

                            idx = 255;
                        }

                        System.Buffer.BlockCopy(line, idx * 4, bitmap, (v * width + u) * 4, 4);
                    }
                }
            }
        }

        internal static void ShowMenu(GraphicShading wrapperMap, PdfRenderingSurface rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            ImageInfo p0 = new ImageInfo();
            if (!p0.DisableMenuItem(wrapperMap))
            {
                return;
            }

            NetworkSettings[] p_s = new NetworkSettings[] { new NetworkSettings(), new NetworkSettings(), new NetworkSettings() };
            while (!p0.IncreaseAspect)
            {
                NetworkSettings p_new = new NetworkSettings();
                int s1 = p0.NavigateMethod(p_new, nextPath, managerPosition);
                if (s1 == 0)
                {
                    p_s[0] = p_new;
                    for (int i = 1; i < 3; i++)
                    {
                        p0.NavigateMethod(p_s[i], nextPath, managerPosition);
                    }
                }
                else
                {
                    if (s1 == 1)
                    {
                        p_s[0] = p_s[1];
                    }

                    p_s[1] = p_s[2];
                    p_s[2] = p_new;
                }

                CheckXmlFile(rootLog, windowPosition, p_s);
            }
        }

        internal static void SelectStore(GraphicShading wrapperMap, PdfRenderingSurface rootLog, PdfMatrix nextPath, int windowPosition, int managerPosition)
        {
            int p_t = (int)wrapperMap.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if (p_t < 2)
            {
                return;
            }

            ImageInfo p0 = new ImageInfo();
            if (!p0.DisableMenuItem(wrapperMap))
            {
                return;
            }

            NetworkSettings[] p_s = new NetworkSettings[p_t * 2];
            for (int i = 0; i < p_s.Length; i++)
            {
                p_s[i] = new NetworkSettings();
            }

            if (!p0.UpdateTemplate(p_s, 0, p_t, nextPath, managerPosition))
            {
                return;
            }

            int p0j = 0;
            int p1j, p2;
            while (true)
            {
                p1j = p0j * p_t;
                p2 = (1 - p0j) * p_t;
                if (!p0.UpdateTemplate(p_s, p2, p_t, nextPath, managerPosition))
                {
                    return;
                }

                NetworkSettings[] p_s1 = new NetworkSettings[3];
                for (int i = 1; i < p_t; i++)
                {
                    p_s1[0] = p_s[p1j + i];
                    p_s1[1] = p_s[p2 + i - 1];
                    p_s1[2] = p_s[p1j + i - 1];
                    CheckXmlFile(rootLog, windowPosition, p_s1);
                    p_s1[2] = p_s[p2 + i];
                    CheckXmlFile(rootLog, windowPosition, p_s1);
                }

                p0j = 1 - p0j;
            }
        }

        private static void CheckXmlFile(PdfRenderingSurface wrapperMap, int rootLog, NetworkSettings[] nextPath)
        {
            double minimum = nextPath[0].rootLog;
            double maximim = nextPath[0].rootLog;
            for (int i = 1; i < 3; i++)
            {
                if (minimum > nextPath[i].rootLog)
                {
                    minimum = nextPath[i].rootLog;
                }

                if (maximim < nextPath[i].rootLog)
                {
                    maximim = nextPath[i].rootLog;
                }
            }

            if (minimum == maximim)
            {
                return;
            }

            int start = (int)System.Math.Floor(minimum);
            int end = (int)System.Math.Ceiling(maximim);
            if (start < 0)
            {
                start = 0;
            }

            int splitCount = wrapperMap.Width;
            int height = wrapperMap.Height;
            byte[] bytes = new byte[4];

            double[] n1 = new double[3];
            double[] s1 = new double[3];
            double[] s2 = new double[3];
            double[] s3 = new double[3];
            PdfIntRenderingSurface intPlane = wrapperMap as PdfIntRenderingSurface;
            System.Array bitmap = null;
            int off1 = 0;
            int off2 = 0;
            int off3 = 0;
            int off4 = 0;
            if (intPlane is object)
            {
                bitmap = intPlane.Bitmap;
                off4 = 3;
                off1 = 2;
                off2 = 1;
                off3 = 0;
            }
            else
            {
                PdfByteRenderingSurface bytePlane = wrapperMap as PdfByteRenderingSurface;
                if (bytePlane is object)
                {
                    off1 = 0;
                    off2 = 1;
                    off3 = 2;
                    off4 = 3;
                    bitmap = bytePlane.Bitmap;
                }
            }

            bytes[off4] = (byte)rootLog;
            if (end >= height)
            {
                end = height - 1;
            }

            for (int y = start; y <= end; y++)
            {
                int count = 0;
                for (int i = 0; i < 3; i++)
                {
                    var s = nextPath[i];
                    var sn = nextPath[(i + 1) % 3];
                    if (SaveLine(y, s.wrapperMap, s.rootLog, sn.wrapperMap, sn.rootLog, ref n1[count]))
                    {
                        s1[count] = s.nextPath + (sn.nextPath - s.nextPath) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        s2[count] = s.windowPosition + (sn.windowPosition - s.windowPosition) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        s3[count] = s.managerPosition + (sn.managerPosition - s.managerPosition) * (y - s.rootLog) / (sn.rootLog - s.rootLog);
                        count++;
                    }
                }

                if (count == 2)
                {
                    int x1, x2, im1, im2;
                    if (n1[0] < n1[1])
                    {
                        x1 = (int)System.Math.Floor(n1[0]);
                        x2 = (int)System.Math.Ceiling(n1[1]);
                        im1 = 0;
                        im2 = 1;
                    }
                    else
                    {
                        x1 = (int)System.Math.Floor(n1[1]);
                        x2 = (int)System.Math.Ceiling(n1[0]);
                        im1 = 1;
                        im2 = 0;
                    }

                    int s = x1;
                    int e = x2;
                    if (s < 0)
                    {
                        s = 0;
                    }

                    if (e > splitCount)
                    {
                        e = splitCount;
                    }

                    double v1 = (s1[im2] - s1[im1]) / (x2 - x1);
                    double v2 = (s2[im2] - s2[im1]) / (x2 - x1);
                    double v3 = (s3[im2] - s3[im1]) / (x2 - x1);
                    double p1 = s1[im1] + (s - x1) * v1;
                    double p2 = s2[im1] + (s - x1) * v2;
                    double p3 = s3[im1] + (s - x1) * v3;
                    for (int x = s; x < e; x++)
                    {
                        p1 += v1;
                        p2 += v2;
                        p3 += v3;
                        bytes[off1] = (byte)(p1 * 255 + 0.5);
                        bytes[off2] = (byte)(p2 * 255 + 0.5);
                        bytes[off3] = (byte)(p3 * 255 + 0.5);
                        System.Buffer.BlockCopy(bytes, 0, bitmap, (y * splitCount + x) * 4, 4);
                    }
                }
            }
        }
    }
}
