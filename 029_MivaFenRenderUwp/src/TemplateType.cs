using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// A mask surface together with its placement.
  /// </summary>
  internal class TemplateType
  {
    private int offsetX;
    private int offsetY;
    private int width;
    private int height;

    internal IMaskRenderingSurface currentData;

    /// <summary> Constructor. </summary>
    internal TemplateType()
    {
      offsetX = 0;
      offsetY = 0;
      width = 0;
      height = 0;
      currentData = null;
    }

    internal TemplateType(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
    {
      // All fields are set through ExtractResource.
      ExtractResource(mask, offsetX, offsetY, width, height);
    }

    internal int RebuildActivity(int x, int y)
    {
      // Index of mask pixel (x, y) under this placement's offsets and width.
      return currentData.GetIndexForPixel(x, y, this.offsetX, this.offsetY, width);
    }

    internal byte[] RegisterView(int y)
    {
      // Mask row for y; VectorSite reads it from the index RebuildActivity returns.
      return currentData.GetMaskLine(y, offsetY);
    }

    internal void ExtractResource(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
    {
      this.currentData = mask;
      this.offsetX = offsetX;
      this.offsetY = offsetY;
      this.width = width;
      this.height = height;
    }
  }
}
