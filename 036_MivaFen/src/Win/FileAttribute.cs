#if PORTABLE
using MivaFen.Utils.Portable;
#else
using System.Security;
#endif

namespace MivaFen.Win
{
    internal class FileAttribute
    {
        internal bool[] lastFont = new bool[4];
        internal int lastPath;
        internal int[] wrapperCount = new int[4];
        internal int[] propStoreHeader = new int[4];
        internal int handlerHandle;
        internal int wrapperMap;
        internal int rootUrl;
        internal int urlHandle;
    }
}
