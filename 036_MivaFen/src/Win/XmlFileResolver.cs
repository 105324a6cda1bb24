#if PORTABLE
using MivaFen.Utils.Portable;
#else
using System.Security;
#endif

namespace MivaFen.Win
{
    internal class XmlFileResolver
    {
        internal int lastFont;
        internal int lastPath;
        internal int wrapperCount;
        internal int propStoreHeader;
        internal int handlerHandle;
    }
}
