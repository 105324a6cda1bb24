// ReSharper disable once CheckNamespace
namespace MivaFen.Wpf
{
    class BuilderHelper
    {
        internal const int urlList = (1 << 0);

        internal const int colorHeader = (1 << 1);

        internal const int propStoreAvailable = (1 << 2);

        /// <summary>
        /// Union of the three single-bit values above: 1 | 2 | 4 = 7, so it covers every bit they
        /// define.
        /// </summary>
        internal const int nodeCount = (1 << 0) | (1 << 1) | (1 << 2);
    }
}
