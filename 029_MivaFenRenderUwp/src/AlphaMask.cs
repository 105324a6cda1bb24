using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// A mask surface together with its placement.
  /// </summary>
  internal class AlphaMask
  {
    private int offsetX;
    private int offsetY;
    private int width;
    private int height;

    internal IMaskRenderingSurface Mask;

    /// <summary> Constructor. </summary>
    internal AlphaMask()
    {
      offsetX = 0;
      offsetY = 0;
      width = 0;
      height = 0;
      Mask = null;
    }

    internal AlphaMask(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
    {
      // All fields are set through Set.
      Set(mask, offsetX, offsetY, width, height);
    }

    internal int GetIndex(int x, int y)
    {
      // Index of mask pixel (x, y) under this placement's offsets and width.
      return Mask.GetIndexForPixel(x, y, this.offsetX, this.offsetY, width);
    }

    internal byte[] GetLine(int y)
    {
      // Mask row for y; ScanLine reads it from the index GetIndex returns.
      return Mask.GetMaskLine(y, offsetY);
    }

    internal void Set(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
    {
      this.Mask = mask;
      this.offsetX = offsetX;
      this.offsetY = offsetY;
      this.width = width;
      this.height = height;
    }
  }
}
