/*
 * One span: absolute start x, pixel count and offset into the alpha buffer.
 */
namespace SeldaZo {
    internal class ResourceDesigner {
        internal int logPosition;
        internal int managerInitialized;
        internal int pathHeader;
        public ResourceDesigner(){
        }
    }
}
