/*
 * A 2D point that can measure and remember its distance to another point.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BitmapHelper
    {
        internal const double parentReason = 9.9999998245167e-15;

        internal double sessionEnabled;
        internal double activeAddress;
        internal double childCaption;

        internal BitmapHelper(double x, double y)
        {
            this.sessionEnabled = x;
            this.activeAddress = y;
            this.childCaption = 0.0;
        }


        internal bool FormatEditor(BitmapHelper other)
        {
            double dx = other.sessionEnabled - this.sessionEnabled;
            double dy = other.activeAddress - this.activeAddress;

            // The Euclidean distance is kept in childCaption, and the result is false when the two
            // points are no farther apart than parentReason, so they count as coinciding.
            childCaption = Math.Sqrt((dx * dx + dy * dy));
            return childCaption > BitmapHelper.parentReason;
        }
    }
}
