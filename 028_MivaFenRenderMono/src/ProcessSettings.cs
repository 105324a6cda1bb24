/*
 * Fixed numeric constants, several derived from nodeCollection, which C# resolves regardless of
 * declaration order.
 */
namespace MivaFen.Render.Mono
{
    internal class ProcessSettings
    {
        //-2^20;
        internal const int dataSet = -1048576;

        //2^20
        internal const int nextData = 1048576;

        //epsilon double precision
        internal const double propStoreInitialized = 2.2204460492503131E-16;

        internal const double windowList = 1.4142135623730951;

        internal const int variableList = 32;

        internal const float messagePosition = 3.1415927f;

        internal const int node = 17;

        internal const int captionMap = 15;

        /// <summary>
        /// 8 &lt;&lt; 5 = 256, the same value as logInitialized.
        /// </summary>
        internal const int keywordsMap = nodeCollection << 5;

        internal const int nodeCollection = 1 << 3;

        internal const int logInitialized = nodeCollection << 5;

        /// <summary>
        /// 256 - 1 = 255, a mask for the low 8 bits; currentLock is 8 + 4 = 12.
        /// </summary>
        internal const int idSet = logInitialized - 1;

        internal const int currentLock = nodeCollection + 4;

        /// <summary>
        /// 8 &lt;&lt; 9 = 4096, and valuesHandle is 4095, a mask for the low 12 bits.
        /// </summary>
        internal const int lastOutput = nodeCollection << 9;

        internal const int valuesHandle = lastOutput - 1;
    }
}
