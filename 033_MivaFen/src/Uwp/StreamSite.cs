/*
 * Data holder with a bool flag, three unsigned 32-bit fields and an int, and no behavior.
 */
using System;

namespace MivaFen.Uwp
{
    internal class StreamSite
    {
        internal bool keywordsSet;
        internal System.UInt32 handlerInstance;
        internal System.UInt32 wrapperCollection;
        internal System.UInt32 pathInitialized;
        internal int sessionLength;

        public StreamSite()
        {
        }
    }
}
