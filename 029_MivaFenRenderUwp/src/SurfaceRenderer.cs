using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  /// <summary> Base class for writing coverage spans to a rendering surface. </summary>
  internal class SurfaceRenderer
  {
    /// <summary>
    /// Derived writers blend through blender, so it must be set before any write.
    /// </summary>
    internal BlendCompositor blender;

    /// <summary> Constructor. </summary>
    public SurfaceRenderer()
    {
    }

    internal virtual void RenderScanline(ScanLine site)
    {
    }

    internal virtual void BlendRow(int x, int y, int length, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
    {
    }

    internal virtual void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
    }

    internal virtual IMaskRenderingSurface GetMaskSurface()
    {
      return null;
    }

    /// <summary>
    /// The base versions do nothing; SetShape passes the value through.
    /// </summary>
    internal virtual int SetShape(int value)
    {
      return value;
    }
  }
}
