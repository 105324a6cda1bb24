using System;
using System.Linq;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace SeldaZo
{
 /// <summary>
 /// Static helpers for mapping page geometry through a PdfMatrix.
 /// </summary>
 internal class DirectoryProvider
 {
 /// <summary>
 /// Threshold below which a matrix entry is treated as zero.
 /// </summary>
 private const double MachineEpsilon = 2.220446049250313e-16;
 /// <summary>
 /// Square root of the absolute determinant, i.e. the geometric-mean scale factor; a 2x scale in x
 /// and 8x in y gives 4.
 /// </summary>
 internal static double OrderMemory(PdfMatrix matrix)
 {
 return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
 }
 /// <summary>
 /// True when the matrix has no rotation or skew component, or when it swaps the axes with a pure
 /// 90-degree style rotation, so rectangles stay axis-aligned.
 /// </summary>
 internal static bool ViewDomain(PdfMatrix matrix)
 {
 return Math.Abs(matrix.M12) < MachineEpsilon && Math.Abs(matrix.M21) < MachineEpsilon || (Math.Abs(matrix.M11) < MachineEpsilon && Math.Abs(matrix.M22) < MachineEpsilon);
 }
 /// <summary>
 /// Reads a six-number PDF matrix array in the order a b c d e f; the array must hold at least six
 /// elements.
 /// </summary>
 internal static PdfMatrix SearchTextFile(PdfCosArray array)
 {
 double m11 = array.GetElementAsNumber(0);
 double m12 = array.GetElementAsNumber(1);
 double m21 = array.GetElementAsNumber(2);
 double m22 = array.GetElementAsNumber(3);
 double offsetX = array.GetElementAsNumber(4);
 double offsetY = array.GetElementAsNumber(5);
 return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
 }
 /// <summary>
 /// Transforms a rectangle given as [x0, y0, x1, y1] in place and leaves it normalized as an
 /// axis-aligned bounding box.
 /// </summary>
 internal static void ExtractIcon(PdfMatrix matrix, double[] rectangle)
 {
 if (Math.Abs(matrix.M12) < MachineEpsilon && Math.Abs(matrix.M21) < MachineEpsilon)
 {
 // A negative scale would flip the corners, so swap them first to keep x0 <= x1 after
 // transforming.
 if (matrix.M11 < 0.0)
 {
 double temp = rectangle[0];
 rectangle[0] = rectangle[2];
 rectangle[2] = temp;
 }
 if (matrix.M22 < 0.0)
 {
 double temp = rectangle[1];
 rectangle[1] = rectangle[3];
 rectangle[3] = temp;
 }
 matrix.TransformPoint(rectangle[0], rectangle[1], out rectangle[0], out rectangle[1]);
 matrix.TransformPoint(rectangle[2], rectangle[3], out rectangle[2], out rectangle[3]);
 }
 else
 {
 // With rotation or skew the transformed box is not axis-aligned, so all four corners are mapped
 // and their extent taken.
 PdfPoint[] corners = new PdfPoint[]
 {
 new PdfPoint(rectangle[0], rectangle[1]),
 new PdfPoint(rectangle[0], rectangle[3]),
 new PdfPoint(rectangle[2], rectangle[3]),
 new PdfPoint(rectangle[2], rectangle[1])
 };
 matrix.TransformPoints(corners);
 rectangle[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
 rectangle[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));
 rectangle[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
 rectangle[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
 }
 }
 }
}
