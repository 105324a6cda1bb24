#pragma warning disable 1591

namespace MivaFen.NetCore {
   
    /// <summary>
    /// Plain int constants rather than an enum. WindowBitsMax and WindowBitsDefault both equal 15,
    /// and Z_STREAM_ERROR, Z_DATA_ERROR and Z_BUF_ERROR are negative.
    /// </summary>
    internal static class ZlibConstants {

        internal const int WindowBitsMax = 15;
        internal const int WindowBitsDefault = 15;
        internal const int Z_OK = 0;
        internal const int Z_STREAM_END = 1;
        internal const int Z_NEED_DICT = 2;
        internal const int Z_STREAM_ERROR = -2;
        internal const int Z_DATA_ERROR = -3;
        internal const int Z_BUF_ERROR = -5;
        internal const int WorkingBufferSizeDefault = 16384;
        internal const int WorkingBufferSizeMin = 1024;
    }
}
