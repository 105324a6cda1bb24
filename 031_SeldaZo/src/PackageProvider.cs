/*
 * Base class for scanline writers. Every virtual hook is a no-op, DeleteAssembly reports no mask
 * and ChangeWindow returns the color unchanged, so subclasses override only what their surface
 * needs. propStoreInstance is the ActivatorResolver that ToolboxManager hands its byte copies to.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class PackageProvider
    {
        internal ActivatorResolver propStoreInstance;

        public PackageProvider()
        {
        }

        internal virtual void ConnectNode(StreamInfo scanlineInfo)
        {
        }

        internal virtual void ShowAspect(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
        }

        internal virtual void DetachAssembly(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface DeleteAssembly()
        {
            return null;
        }

        internal virtual int ChangeWindow(int color)
        {
            return color;
        }
    }
}
