/*
 * Base painter whose virtual members do nothing, return null or return their argument unchanged.
 * Subclasses such as MethodTree override them and blend through generatorDisposed, which must be
 * set before they paint.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo {
    internal class OutlineResolver {
        internal PackageStream generatorDisposed;
        public OutlineResolver(){
        }
        internal virtual void ProcessAssistant(ReferenceProvider scanline) { }
        internal virtual void PublishComponent(int x, int y, int length, int[] coverage, int coverageOffset, byte[] mask, int maskOffset) { }
        internal virtual void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset) { }
        internal virtual IMaskRenderingSurface PrintDisk() {
            return null;
        }
        internal virtual int SelectControl(int value) {
            return value;
        }
    }
}
