/*
 * Base filler whose virtual methods do nothing, so a subclass overrides only what its surface
 * needs.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class ClientAttribute
{
    internal DriveInfo handlerHandle;

    internal virtual void BatchBuildActivator(ToolbarConverter line)
    {
    }

    internal virtual void EnableComponent(
        int x, int y, int count, int[] colors,
        int colorsOffset, byte[] coverage, int coverageOffset)
    {
    }

    internal virtual void ChangeIcon(
        PdfRenderingSurface source, int sourceX, int sourceY, int width,
        int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface,
        int maskY)
    {
    }

    internal virtual IMaskRenderingSurface UncheckImage()
    {
        return null;
    }

    /// <summary>
    /// Color conversion hook. The default returns the color unchanged, while the gray fillers pack
    /// alpha and gray instead.
    /// </summary>
    internal virtual int AttachControl(int color)
    {
        return color;
    }
}
