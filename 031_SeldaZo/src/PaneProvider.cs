/*
 * Holds a point and the distance last measured from it. DetachTextFile stores the Euclidean
 * distance to another point and reports whether it exceeds the nextPath threshold.
 */
namespace SeldaZo
{
    using System;

    using MivaFen.Rendering.Core;

    internal class PaneProvider
    {
        /// <summary>
        /// The literal is a float widened to double, so the threshold is the float nearest 1E-14,
        /// not the double 1E-14.
        /// </summary>
        internal const double nextPath = (double)1E-14f;
        internal double userDataHeader;
        internal double variableHandle;
        internal double categoryAvailable;
        internal PaneProvider(double x, double y)
        {
            userDataHeader = x;
            variableHandle = y;
            categoryAvailable = 0;
        }

        internal bool DetachTextFile(PaneProvider other)
        {
            double dx = other.userDataHeader - userDataHeader;
            double dy = other.variableHandle - variableHandle;
            categoryAvailable = System.Math.Sqrt(dx * dx + dy * dy);
            return categoryAvailable > PaneProvider.nextPath;
        }
    }
}
