/*
 * Holds a point and compares it with another point by Euclidean distance.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class DeviceFactory
    {
        internal const double COMPARE_FACTOR = 1E-14f;

        internal double centerPointX, centerPointY, distance;

        internal DeviceFactory(double x, double y)
        {
            this.centerPointX = x;
            this.centerPointY = y;
            this.distance = 0;
        }

        /// <summary>
        /// Stores the distance in the distance field as a side effect and returns true when the
        /// points lie farther apart than COMPARE_FACTOR; (0,0) and (3,4) give 5 and true.
        /// </summary>
        internal bool SearchToolbox(DeviceFactory other)
        {
            double dx = other.centerPointX - centerPointX;
            double dy = other.centerPointY - centerPointY;
            distance = Math.Sqrt(dx * dx + dy * dy);

            return distance > COMPARE_FACTOR;
        }
    }
}
