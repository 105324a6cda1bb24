using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Content;
using MivaFen.Graphics.ColorSpaces;

#if MAC_OS_X
using TKImage = System.Drawing.Image;
using TKFont = System.Drawing.Font;
using TKColor = System.Drawing.Color;
using TKBitmap = System.Drawing.Bitmap;
using System.Drawing;
using System.Drawing.Text;
#elif IOS
using UIKit;
using TKImage = UIKit.UIImage;
using TKFont = UIKit.UIFont;
using TKColor = UIKit.UIColor;
#elif ANDROID
using Android.Graphics;
using TKImage = Android.Graphics.Bitmap;
using TKFont = Android.Graphics.Typeface;
using TKColor = Android.Graphics.Color;
#elif WINDOWS
using TKFont = System.Drawing.Font;
using TKColor = System.Drawing.Color;
using System.Drawing;
#else
using NetImage = System.Drawing.Image;
using TKFont = System.Drawing.Font;
using TKColor = System.Drawing.Color;
using System.Drawing;
#endif

using Foundation;
using CoreGraphics;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    class ComponentEditor
{
 // Coordinate system transformation helpers
internal static double ResolveLine(PdfMatrix matrix){
return System.Math.Sqrt(System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
}

// Returns true if the matrix maps axis-aligned rectangles to axis-aligned rectangles (no skew, rotation by a multiple of 90 degrees)
internal static bool ToggleOptions(PdfMatrix matrix){
return (System.Math.Abs(matrix.M12) < 2.220446049250313e-16 && System.Math.Abs(matrix.M21) < 2.220446049250313e-16) ||
(System.Math.Abs(matrix.M11) < 2.220446049250313e-16 && System.Math.Abs(matrix.M22) < 2.220446049250313e-16);
}

// Allocates matrix from PdfCosArray
internal static PdfMatrix AllocateDirectory(PdfCosArray array){
System.Double elem0 = array.GetElementAsNumber(0);
System.Double elem1 = array.GetElementAsNumber(1);
System.Double elem2 = array.GetElementAsNumber(2);
System.Double elem3 = array.GetElementAsNumber(3);
System.Double elem4 = array.GetElementAsNumber(4);
System.Double elem5 = array.GetElementAsNumber(5);
return new PdfMatrix(elem0, elem1, elem2, elem3, elem4, elem5);
}

// Transforms rectangle given as [x1, y1, x2, y2] in place.
// Without skew the corners are transformed directly, otherwise the bounding box of the transformed corners is used
internal static void ResolveCommand(PdfMatrix matrix, double[] rect){
if (System.Math.Abs(matrix.M12) < 2.220446049250313e-16 && System.Math.Abs(matrix.M21) < 2.220446049250313e-16)
{
if (matrix.M11 < 0)
{
var xValue = rect[0];
rect[0] = rect[2];
rect[2] = xValue;
}
if (matrix.M22 < 0)
{
var yValue = rect[1];
rect[1] = rect[3];
rect[3] = yValue;
}

matrix.TransformPoint(rect[0], rect[1], out rect[0], out rect[1]);
matrix.TransformPoint(rect[2], rect[3], out rect[2], out rect[3]);

}
else
{
var points = new []
{
new PdfPoint(rect[0], rect[1]),
new PdfPoint(rect[0], rect[3]),
new PdfPoint(rect[2], rect[3]),
new PdfPoint(rect[2], rect[1])
};
matrix.TransformPoints(points);
rect[0] = System.Math.Min(System.Math.Min(points[0].X, points[1].X), System.Math.Min(points[2].X, points[3].X));
rect[1] = System.Math.Min(System.Math.Min(points[0].Y, points[1].Y), System.Math.Min(points[2].Y, points[3].Y));
rect[2] = System.Math.Max(System.Math.Max(points[0].X, points[1].X), System.Math.Max(points[2].X, points[3].X));
rect[3] = System.Math.Max(System.Math.Max(points[0].Y, points[1].Y), System.Math.Max(points[2].Y, points[3].Y));
}

}
}
}
