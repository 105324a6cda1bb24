/*
 * Stores two floats and an int. Both constructors are private, so only code inside QueueInfo can
 * create one.
 */
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class QueueInfo
    {
        internal float versionCache;

        internal float currentHandler;

        internal int activeTimer;

        private QueueInfo()
        {
        }

        /// <summary>
        /// activeTimer defaults to 0 when the caller omits it.
        /// </summary>
        private QueueInfo(float versionCache, float currentHandler, int activeTimer = 0)
        {
            this.versionCache = versionCache;
            this.currentHandler = currentHandler;
            this.activeTimer = activeTimer;
        }
    }
}
