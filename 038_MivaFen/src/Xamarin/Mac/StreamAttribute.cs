/*
 * Bit masks for the short flags words that TemplateSet reads and builds.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class StreamAttribute
    {
        internal const int firstGenerator = 1;
        internal const int childData = 2;
        internal const int addressDisposed = 4;
        internal const int sessionList = 8;
        /// <summary>
        /// 14 is bits 2, 4 and 8 combined; AddIcon rejects an entry whose flags share any of them
        /// with the caller's mask.
        /// </summary>
        internal const int nextOptions = 14;
        internal const int currentNames = 16;
        internal const int childManager = 224;
        internal const int rootMessage = 65280;
    }
}
