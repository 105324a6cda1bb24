using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  /// <summary> Base class for writing coverage spans to a rendering surface. </summary>
  internal class AspectContext
  {
    /// <summary>
    /// Derived writers blend through pathInstance, so it must be set before any write.
    /// </summary>
    internal BlendCompositor pathInstance;

    /// <summary> Constructor. </summary>
    public AspectContext()
    {
    }

    internal virtual void RegisterView(ScanLine site)
    {
    }

    internal virtual void ExtractResource(int x, int y, int length, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
    {
    }

    internal virtual void Allocate(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
    }

    internal virtual IMaskRenderingSurface ClearStub()
    {
      return null;
    }

    /// <summary>
    /// The base versions do nothing; RemoveProject passes the value through.
    /// </summary>
    internal virtual int RemoveProject(int value)
    {
      return value;
    }
  }
}
