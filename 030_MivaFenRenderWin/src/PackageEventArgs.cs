/*
 * Base for the pixel writers: each drawing method is a virtual no-op, PrintControl returns no mask
 * and ExtractTeltanex returns the colour unchanged, so subclasses override only what their surface
 * format needs.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    internal class PackageEventArgs
    {
        /// <summary>
        /// The subclasses shown route all their pixel writes through this object.
        /// </summary>
        internal SolutionLoader propStoreAvailable;
        public PackageEventArgs()
        {
        }
        internal virtual void PublishDialog(DiskType scanline)
        {
        }
        internal virtual void ClearCommand(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
        }
        internal virtual void InsertMenuItem(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
        }
        internal virtual IMaskRenderingSurface PrintControl()
        {
            return null;
        }
        internal virtual int ExtractTeltanex(int color)
        {
            return color;
        }
    }
}
