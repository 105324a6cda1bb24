/*
 * Hands out EmulatorInfo nodes from a reusable singly linked list. A sentinel head is kept in
 * versionCache and the cursor in currentHandler. JoinImage fills the node after the cursor, or
 * allocates and links one if none exists, and then advances the cursor. ReduceOutline rewinds the
 * cursor so later calls overwrite existing nodes without allocating, and ConnectServer discards
 * the list by starting from a new sentinel.
 */
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class PartitionQueue
    {
        private EmulatorInfo versionCache;

        private EmulatorInfo currentHandler;

        internal PartitionQueue()
        {
            // Calling ConnectServer here makes the cursor non-null before the first JoinImage.
            ConnectServer();
        }

        internal EmulatorInfo JoinImage(double versionCache, double currentHandler, int activeTimer)
        {
            EmulatorInfo emulatorInfo = this.currentHandler.nodeCache;
            if (emulatorInfo == null)
            {
                emulatorInfo = new EmulatorInfo(versionCache, currentHandler, activeTimer);
                this.currentHandler.nodeCache = emulatorInfo;
            }
            else
            {
                emulatorInfo.currentHandler = versionCache;
                emulatorInfo.activeTimer = currentHandler;
                emulatorInfo.sessionSet = activeTimer;
            }
            this.currentHandler = this.currentHandler.nodeCache;
            return emulatorInfo;
        }

        /// <summary>
        /// The nodes stay linked, so values returned before the rewind are overwritten by later
        /// JoinImage calls.
        /// </summary>
        internal void ReduceOutline()
        {
            currentHandler = versionCache;
        }

        internal void ConnectServer()
        {
            versionCache = (currentHandler = new EmulatorInfo(0.0, 0.0, 0));
        }
    }
}
