/*
 * One cell, holding column lineSet, row colorInitialized, accumulated cover in cancelInitialized
 * and area in generatorAvailable. It has three links: categoryID chains the pool in
 * ConditionEditor, colorHandle the recorded list in ImageService and firstNames a row bucket.
 * ShowBuilder overwrites cover and area, while SearchToolbox adds to them.
 */
namespace MivaFen.Render.Uwp {
    internal class WindowSet {
        internal int lineSet;
        internal int colorInitialized;
        internal int cancelInitialized;
        internal int generatorAvailable;
        internal WindowSet firstNames;
        internal WindowSet categoryID;
        internal WindowSet colorHandle;

        /// <summary>
        /// Parameter order is x, y, cover, area, the same as IncreaseServer.
        /// </summary>
        internal WindowSet(int x, int y, int cover, int area) {
            this.lineSet = x;
            this.colorInitialized = y;
            this.generatorAvailable = area;
            this.cancelInitialized = cover;
        }

        internal void IncreaseServer(int x, int y, int cover, int area) {
            this.lineSet = x;
            this.colorInitialized = y;
            this.generatorAvailable = area;
            this.cancelInitialized = cover;
        }

        internal void FindMenu(int x, int y) {
            this.lineSet = x;
            this.colorInitialized = y;
        }

        internal void ShowBuilder(int cover, int area) {
            generatorAvailable = area;
            cancelInitialized = cover;
        }

        internal void SearchToolbox(int cover, int area) {
            generatorAvailable += area;
            cancelInitialized += cover;
        }
    }
}
