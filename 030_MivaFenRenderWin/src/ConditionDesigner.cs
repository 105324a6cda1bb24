/*
 * Holds an integer rectangle plus three links to other ConditionDesigner objects; the methods
 * overwrite position, size or both, or grow the size by deltas.
 */
namespace MivaFen.Render.Win
{
    internal class ConditionDesigner
    {
        internal int nextPropStore;
        internal int currentNames;
        internal int firstLock;
        internal int sessionCache;
        internal ConditionDesigner userDataCache;
        internal ConditionDesigner propStoreAvailable;
        internal ConditionDesigner optionsID;
        /// <summary>
        /// Fields map x to nextPropStore, y to currentNames, width to firstLock and height to
        /// sessionCache; the setters below keep this mapping.
        /// </summary>
        internal ConditionDesigner(int x, int y, int width, int height)
        {
            this.nextPropStore = x;
            this.currentNames = y;
            this.sessionCache = height;
            this.firstLock = width;
        }
        internal void ClearCommand(int x, int y, int width, int height)
        {
            this.nextPropStore = x;
            this.currentNames = y;
            this.sessionCache = height;
            this.firstLock = width;
        }
        internal void InsertMenuItem(int x, int y)
        {
            this.nextPropStore = x;
            this.currentNames = y;
        }
        internal void ExtractTeltanex(int width, int height)
        {
            sessionCache = height;
            firstLock = width;
        }
        /// <summary>
        /// Deltas add to the current size, so width 10 with deltaWidth -3 becomes 7; a negative
        /// result is not prevented.
        /// </summary>
        internal void PrintControl(int deltaWidth, int deltaHeight)
        {
            sessionCache += deltaHeight;
            firstLock += deltaWidth;
        }
    }
}
