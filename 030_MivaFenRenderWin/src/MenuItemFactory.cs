/*
 * A plain container of numeric state with no logic of its own: internal fields holding double
 * arrays, doubles, ints and one uint.
 */
using System.Security.Cryptography;

namespace MivaFen.Render.Win
{
    internal class MenuItemFactory
    {
        internal double[] previousMessage;
        internal double[] wrapperInitialized;
        internal double[] fontCollection;
        internal double[] handlerDisposed;
        internal double windowCollection;
        internal int uriLength;
        internal int captionEnabled;
        internal int dataInitialized;
        internal int namesMap;
        internal double[] uriInstance;
        internal double[] activeSession;
        internal double activeName;
        internal double generatorCollection;
        internal int nextSyncObject;
        internal int lastReason;
        internal double dataPosition;
        internal int timerDisposed;
        internal uint activeNode;
        internal int fontDisposed;
        internal int pathHeader;
        /// <summary>
        /// The constructor assigns nothing, so every array starts null and every number starts at
        /// zero until callers set them.
        /// </summary>
        internal MenuItemFactory()
        {
        }
    }
}
