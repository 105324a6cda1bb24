/*
 * Holds integer and floating-point compile-time constants; the class has no state and no methods.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class OutlineDesigner
    {
        /// <summary>
        /// nextNames is the negation of this value, so together they span -1,048,576 to 1,048,576.
        /// </summary>
        internal const int reasonCount = -1 << 20;
        internal const int nextNames = 1 << 20;
        internal const double lastCaption = 2.220446049250313E-16;
        internal const double windowEnabled = 1.4142135623730951;
        internal const int lineHeader = 32;
        internal const float generatorPosition = (float) System.Math.PI;
        internal const int parentVariable = 17;
        internal const int timerLength = 15;
        internal const int versionToken = 256;
        internal const int parentVersion = 8;
        internal const int generatorList = 256;
        internal const int previousOptions = 255;
        internal const int idAvailable = 12;
        internal const int handlerPosition = 1 << 12;
        /// <summary>
        /// This is one less than handlerPosition, so it is 4095, a mask of the low 12 bits,
        /// matching the shift count idAvailable.
        /// </summary>
        internal const int activeWrapper = (1 << 12) - 1;
    }
}
