/*
 * A 2D point that measures and stores its distance to another point.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class StubList
    {
        internal const double dataEnabled = 0.0000000000000099999998245167;
        internal double wrapperDisposed;
        internal double wrapperHandle;
        internal double wrapperList;

        internal StubList(double x, double y)
        {
            this.wrapperDisposed = x;
            this.wrapperHandle = y;
            this.wrapperList = 0;
        }

        /// <summary>
        /// Stores the Euclidean distance in wrapperList and returns whether it exceeds the tiny
        /// dataEnabled. From (0,0) to (3,4) it stores 5 and returns true; coincident points return
        /// false.
        /// </summary>
        internal bool CopyNetwork(StubList other)
        {
            double deltaX = other.wrapperDisposed - this.wrapperDisposed;
            double deltaY = other.wrapperHandle - this.wrapperHandle;
            this.wrapperList = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            return this.wrapperList > dataEnabled;
        }
    }
}
