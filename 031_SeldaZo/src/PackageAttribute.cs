/*
 * Groups numeric constants that compile into the code reading them; the class holds no state or
 * behaviour.
 */
namespace SeldaZo
{
    internal class PackageAttribute
    {
        internal const int logPosition = -(1024 * 1024);
        internal const int managerInitialized = 1024 * 1024;
        internal const double pathHeader = (2.220446049250313e-016);
        internal const double firstWindow = 1.4142135623730951;
        internal const int lockMap = 32;
        internal const float generatorDisposed = 3.1415927f;
        internal const int nextPath = 17;
        internal const int addressInstance = 15;
        internal const int filterMap = 256;
        internal const int nextReason = 8;
        /// <summary>
        /// Each power of two here is followed by itself minus one, usable as a mask: 255 keeps the
        /// low 8 bits, and 4095 keeps the low 12.
        /// </summary>
        internal const int nextHandler = 256;
        internal const int keywordsList = 255;
        internal const int currentNames = 12;
        internal const int valuesDisposed = 4096;
        internal const int caption = 4095;
    }
}
