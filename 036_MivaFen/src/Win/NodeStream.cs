#if PORTABLE
using MivaFen.Utils.Portable;
#else
using System.Security;
#endif

namespace MivaFen.Win
{
    internal class NodeStream
    {
        internal int[] lastFont = new int[17];
        internal short[] lastPath = new short[17];
        internal short[] wrapperCount = new short[17];
        internal int[] propStoreHeader = new int[256];
    }
}
