using System;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Defines GrayAlpha 0..255 based rendering surface with raw data that can be exposed and modified.
  /// </summary>
  internal class MenuItemInfo : Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>
  {
    /// <summary>
    /// Create new instance of rendering surface.
    /// </summary>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    internal MenuItemInfo(int width, int height)
      : this(0, 0, width, height)
    {

    }

    /// <summary>
    /// Creates instance of rendering surface.
    /// </summary>
    internal MenuItemInfo()
      : this(0, 0, 0, 0)
    {
    }

    /// <summary>
    /// Create new instance of rendering surface.
    /// </summary>
    /// <param name="x">X coordinate of output bitmap.</param>
    /// <param name="y">Y coordinate of output bitmap.</param>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    internal MenuItemInfo(int x, int y, int width, int height)
      : this(null, x, y, width, height)
    {

    }

    /// <summary>
    /// Create new instance of rendering surface.
    /// </summary>
    /// <param name="bitmapSource">Output bitmap data.</param>
    /// <param name="x">X coordinate of output bitmap.</param>
    /// <param name="y">Y coordinate of output bitmap.</param>
    /// <param name="width">Output bitmap width.</param>
    /// <param name="height">Output bitmap height.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal MenuItemInfo(byte[][] bitmapSource, int x, int y, int width, int height)
      : base(bitmapSource, x, y, width, height)
    {
      type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;

      // Set before CheckCommand runs, since allocation and the row loops depend on it.
      pixelSize = 2;

      if (bitmapSource == null)
        CheckCommand(x, y, width, height);
      // Set after allocation so that the base constructor and CheckCommand cannot leave other
      // values here.
      hasAlphaChannel = true;
      channelCount = 1;
    }

    /// <summary>
    /// Builds one BookmarkToken per partition; any earlier array is replaced.
    /// </summary>
    internal override void CopyPartition(int count)
    {
      previousVersion = new BookmarkToken[count];

      for (int i = 0; i < count; i++)
      {
        previousVersion[i] = new BookmarkToken(this);
      }
    }
    /// <summary>
    /// Allocates bitmap.
    /// </summary>
    /// <param name="x">X coordinate of bitmap.</param>
    /// <param name="y">Y coordinate of bitmap.</param>
    /// <param name="width">Width of bitmap.</param>
    /// <param name="height">Height of bitmap.</param>
    internal override void CheckCommand(int x, int y, int width, int height)
    {
      base.CheckCommand(x, y, width, height);
    }
    /// <summary>
    /// Clears bitmap data with specified color.
    /// </summary>
    /// <param name="r">Color red component.</param>
    /// <param name="g">Color green component.</param>
    /// <param name="b">Color blue component.</param>
    /// <param name="a">Color alpha component.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
      // Grey is the plain mean of r, g and b, rounded down; for example (255+0+0)/3 = 85.
      byte luminance = (byte)((r + g + b) / 3);
      foreach (var line in Bitmap)
      {
        for (int i = 0; i < line.Length; i += pixelSize)
        {
          line[i] = luminance;
          line[i + 1] = a;
        }
      }
    }
    /// <summary>
    /// Sets color components for opaque pixels only.
    /// </summary>
    /// <param name="argb">Color components in AARRGGBB format.</param>
    public override void SetColorForOpaquePixels(int argb)
    {
      byte red = (byte)((argb >> 16) & 0xFF);
      byte green = (byte)((argb >> 8) & 0xFF);
      byte blue = (byte)((argb >> 0) & 0xFF);

      byte luminance = (byte)((red + green + blue) / 3);

      // This outer loop only repeats the same work Width*Height times; the result matches a single
      // pass.
      for (int j = 0; j < Width * Height * 2; j += 2)
      {
        foreach (var line in Bitmap)
        {
          for (int i = 0; i < line.Length; i += pixelSize)
          {
            // Grey is changed only where alpha is non-zero; fully transparent pixels keep their
            // old value.
            if (line[i + 1] != 0)
              line[i] = luminance;
          }
        }
      }
    }

    internal override void ResolveAction()
    {
    }

    /// <summary>
    /// Checks only the row count and the first row's length, so it assumes all rows are the same
    /// length.
    /// </summary>
    internal override bool RemoveDatabase(int width, int height)
    {
      var bitmap = Bitmap;
      if (bitmap.Length < height)
        return false;
      if (bitmap[0].Length < width * pixelSize)
        return false;

      return true;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
      var result = new MenuItemInfo(x, y, width, height);

      if (copyData)
      {
        var bitmap = Bitmap;
        var bitmap1 = result.Bitmap;

        for (int i = 0; i < height; i++)
        {
          // Offsets are in bytes at 2 per pixel and relative to Bounds, so the rectangle must lie
          // inside Bounds.
          Array.Copy(bitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, bitmap1[i], 0, width * 2);
        }
      }

      return result;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
        foreach (byte[] item in Bitmap)
        {
            for (int i = 0; i < item.Length; i += 2)
            {
                // Scales alpha by alpha/256 with a 255 bias; for alpha 255 and a stored 255, (255
                // + 65025) >> 8 = 255.
                item[i + 1] = (byte)((255 + item[i + 1] * alpha) >> 8);
            }
        }
    }
  }
}
