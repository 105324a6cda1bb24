using System;
namespace MivaFen.Render.Xamarin.Android
{
    internal class TeltanexFactory   // Color Math  
        {
        /// <summary>
        /// Constants for 12-bit and 20-bit fixed point; a shift count must leave enough of the 32
        /// bits for the integer part.
        /// </summary>
        internal const int versionCache = -1 << 20;
        internal const int currentHandler = 1 << 20;
        /// <summary>
        /// Equals the double machine epsilon, the gap between 1.0 and the next representable value.
        /// </summary>
        internal const double activeTimer = 2.220446049250313E-16; // No need for Double.Epsilon,  colors less than 1E-16 are not visible at all  
        /// <summary>
        /// Square root of two.
        /// </summary>
        internal const double optionsCount = 1.4142135623730951;
        internal const int sessionSet = 32;
        internal const float nodeCache = 3.1415926535897931f;
        // Color conversion: 17+15=32, saturation arithmetic  
        internal const int lastWrapper = 17;
        internal const int lineDisposed = 15;
        internal const int containerPosition = 0x0100;
        // Gamma component FP8 values: gamma==2.0f, 8+24=32 bits  
        internal const int messageHandle = 8;     // Color conversion  
        // NTSC YIQ component FP8 values: 8+24=32 bits  
        internal const int rootCancel = 0x0100;
        /// <summary>
        /// Full 8-bit channel value; 0x0100 above is its fixed-point one.
        /// </summary>
        internal const int rootReason = 0xFF;
        internal const int currentCategory = 12;    // Color conversion  
        // Fixed Point: (12+8)+12=32  
        internal const int previousTimer = 1 << 12;
        /// <summary>
        /// Mask for the 12-bit fractional part of a value scaled by previousTimer (4096).
        /// </summary>
        internal const int idPosition = 0xFFF;
    }
}
