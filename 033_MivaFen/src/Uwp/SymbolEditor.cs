#if __IOS__ || __ANDROID__ || WINDOWS_WPF || NETFRAMEWORK && !NETFRAMEWORK_NATIVE
#else
using System.Runtime.CompilerServices;

namespace MivaFen.Uwp
{
    internal class SymbolEditor
    {
        internal const int keywordsToken = 0;
        internal const int idInitialized = 1;
        internal const int pathAvailable = 2;
    }
}
#endif
