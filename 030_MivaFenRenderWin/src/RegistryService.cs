/*
 * Holds a rectangle, with position in lastFont and lastPath, width in wrapperCount and height in
 * propStoreHeader, plus three node links. Its methods overwrite the position, the size or both,
 * while ReduceGroup adds to the size.
 */
namespace MivaFen.Render.Win {
    internal class RegistryService {
        internal int lastFont;
        internal int lastPath;
        internal int wrapperCount;
        internal int propStoreHeader;
        internal RegistryService handlerHandle;
        /// <summary>
        /// Next-node link walked and filled by MethodType.RegisterClient.
        /// </summary>
        internal RegistryService wrapperMap;
        internal RegistryService rootUrl;

        internal RegistryService(int x, int y, int width, int height) {
            this.lastFont = x;
            this.lastPath = y;
            this.propStoreHeader = height;
            this.wrapperCount = width;
        }

        internal void FindTemplate(int x, int y, int width, int height) {
            this.lastFont = x;
            this.lastPath = y;
            this.propStoreHeader = height;
            this.wrapperCount = width;
        }

        internal void SelectDisk(int x, int y) {
            this.lastFont = x;
            this.lastPath = y;
        }

        internal void FindComponent(int width, int height) {
            propStoreHeader = height;
            wrapperCount = width;
        }

        /// <summary>
        /// Adds rather than sets: width 10 with 3 gives 13, and negative values shrink it.
        /// </summary>
        internal void ReduceGroup(int width, int height) {
            propStoreHeader += height;
            wrapperCount += width;
        }
    }
}
