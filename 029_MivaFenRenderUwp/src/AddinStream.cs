/*
 * Matrix helpers for rendering: they build a matrix from a six-number array, measure its overall
 * scale, test whether it keeps rectangles axis-aligned, and map a rectangle to its bounding box
 * under it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class AddinStream
    {
        internal static double DisposeQueue(PdfMatrix optionsList)
        {
            // Square root of the absolute determinant, so the result is the uniform scale matching
            // the area change; scale 2 by 3 gives sqrt(6), about 2.449, and any pure rotation
            // gives 1.
            return Math.Sqrt(Math.Abs((optionsList.M11 * optionsList.M22) - (optionsList.M12 * optionsList.M21)));
        }

        internal static bool ShowPage(PdfMatrix optionsList)
        {
            // The bound is the double-precision machine epsilon; true means no shear or rotation
            // terms, and the later test catches quarter-turn swaps.
            if (Math.Abs(optionsList.M12) < 2.220446049250313e-16 && Math.Abs(optionsList.M21) < 2.220446049250313e-16)
            {
                return true;
            }
            return Math.Abs(optionsList.M11) < 2.220446049250313e-16 && Math.Abs(optionsList.M22) < 2.220446049250313e-16;
        }

        internal static PdfMatrix ListPlugin(PdfCosArray optionsList)
        {
            // Elements are read in order as M11, M12, M21, M22, dx, dy.
            var x11 = optionsList.GetElementAsNumber(0);
            var x12 = optionsList.GetElementAsNumber(1);
            var x21 = optionsList.GetElementAsNumber(2);
            var x22 = optionsList.GetElementAsNumber(3);
            var dx = optionsList.GetElementAsNumber(4);
            var dy = optionsList.GetElementAsNumber(5);
            return new PdfMatrix(x11, x12, x21, x22, dx, dy);
        }

        internal static void RemoveStore(PdfMatrix optionsList, double[] dataSet)
        {
            // dataSet holds x0, y0, x1, y1 and is overwritten in place.
            if (Math.Abs(optionsList.M12) < 2.220446049250313e-16 && Math.Abs(optionsList.M21) < 2.220446049250313e-16)
            {
                // A negative scale swaps the edges so min stays below max; with M11 = -1 and no
                // offset, [1,0,3,2] becomes [-3,0,-1,2].
                if (optionsList.M11 < 0)
                {
                    var temp = dataSet[0];
                    dataSet[0] = dataSet[2];
                    dataSet[2] = temp;
                }
                if (optionsList.M22 < 0)
                {
                    var temp = dataSet[1];
                    dataSet[1] = dataSet[3];
                    dataSet[3] = temp;
                }
                optionsList.TransformPoint(dataSet[0], dataSet[1], out dataSet[0], out dataSet[1]);
                optionsList.TransformPoint(dataSet[2], dataSet[3], out dataSet[2], out dataSet[3]);
            }
            else
            {
                // Otherwise all four corners are mapped and their extremes taken, since rotation
                // can move any corner outward.
                var points = new PdfPoint[4]
                {
                    new PdfPoint(dataSet[0], dataSet[1]), new PdfPoint(dataSet[0], dataSet[3]),
                    new PdfPoint(dataSet[2], dataSet[3]), new PdfPoint(dataSet[2], dataSet[1])
                };

                optionsList.TransformPoints(points);

                dataSet[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
                dataSet[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
                dataSet[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
                dataSet[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
            }
        }

    }
}
