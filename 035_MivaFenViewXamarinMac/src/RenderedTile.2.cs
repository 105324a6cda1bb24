/*
 * Holds one rendered tile: the raw 32-bit pixel array filled by a tile render job, and a
 * CoreGraphics image built from it on the first read of Image. Image copies the pixels into a byte
 * buffer with rows flipped vertically. It drops the one-pixel frame unless the tile has none, and
 * picks channel order depending on whether a custom renderer was used. After conversion the pixel
 * array is dropped, so Pixels only holds data before the first Image read.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
  internal class RenderedTile
  {
    private bool hasCustomRenderer;
    private CGImage image;
    /// <summary>
    /// Its left, right, top and bottom give the scan size of Pixels, and noBorder says whether that
    /// scan includes a one-pixel frame.
    /// </summary>
    internal TileInfo tileInfo;
    private int[] pixels;
    /// <summary>
    /// The zoom this tile was rendered at; TileCache and TileRenderManager compare it with the
    /// current zoom.
    /// </summary>
    internal double zoom;

    internal RenderedTile(TileInfo tileObj)
    {
      this.tileInfo = tileObj;
    }

    internal CGImage Image
    {
      get
      {
        if (this.image == null)
        {
          // The scan length stays the row stride of Pixels even when the frame is cut off.
          int tileScanLength = this.tileInfo.right - this.tileInfo.left;
          int tileScanHeight = this.tileInfo.bottom - this.tileInfo.top;

          int width = tileScanLength;
          int height = tileScanHeight;

          if (!this.tileInfo.noBorder)
          {
            // Example: left 0 and right 514 give a stride of 514 and an image width of 512.
            width = tileScanLength - 2;
            height = tileScanHeight - 2;
          }

          int sourceRGB = 0;
          int destRGB = 0;

          byte[] rgb = new byte[width * height * 4];

          // In both layouts, bits 24-31 of a pixel land in the alpha slot. The custom-renderer
          // path takes red from the low byte; the other path takes it from bits 16-23.
          var bitmapInfo = this.hasCustomRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

          if (this.tileInfo.noBorder)
          {
            for (int row = 0; row < height; row++)
            {
              for (int col = 0; col < width; col++)
              {
                // Source row 0 becomes the last buffer row, so the image is upside down relative
                // to Pixels.
                destRGB = ((height - row - 1) * width + col);
                sourceRGB = this.pixels[row * tileScanLength + col];

                if (this.hasCustomRenderer)
                {
                  rgb[destRGB * 4 + 3] = (byte)((sourceRGB >> 24) & 0xff);
                  rgb[destRGB * 4 + 2] = (byte)((sourceRGB >> 16) & 0xff);
                  rgb[destRGB * 4 + 1] = (byte)((sourceRGB >> 8) & 0xff);
                  rgb[destRGB * 4] = (byte)((sourceRGB >> 0) & 0xff);
                }
                else
                {
                  rgb[destRGB * 4] = (byte)((sourceRGB >> 24) & 0xff);
                  rgb[destRGB * 4 + 1] = (byte)((sourceRGB >> 16) & 0xff);
                  rgb[destRGB * 4 + 2] = (byte)((sourceRGB >> 8) & 0xff);
                  rgb[destRGB * 4 + 3] = (byte)((sourceRGB >> 0) & 0xff);
                }
              }
            }
          }
          else
          {
            // Starting at 1 and stopping at height or width skips the outer ring. Source pixel
            // (1,1) becomes the first pixel of the last buffer row.
            for (int row = 1; row <= height; row++)
            {
              for (int col = 1; col <= width; col++)
              {
                destRGB = ((height - row) * width + col - 1);
                sourceRGB = this.pixels[row * tileScanLength + col];

                if (this.hasCustomRenderer)
                {
                  rgb[destRGB * 4 + 3] = (byte)((sourceRGB >> 24) & 0xff);
                  rgb[destRGB * 4 + 2] = (byte)((sourceRGB >> 16) & 0xff);
                  rgb[destRGB * 4 + 1] = (byte)((sourceRGB >> 8) & 0xff);
                  rgb[destRGB * 4] = (byte)((sourceRGB >> 0) & 0xff);
                }
                else
                {
                  rgb[destRGB * 4] = (byte)((sourceRGB >> 24) & 0xff);
                  rgb[destRGB * 4 + 1] = (byte)((sourceRGB >> 16) & 0xff);
                  rgb[destRGB * 4 + 2] = (byte)((sourceRGB >> 8) & 0xff);
                  rgb[destRGB * 4 + 3] = (byte)((sourceRGB >> 0) & 0xff);
                }
              }
            }
          }

          CGDataProvider provider = new CGDataProvider(rgb, 0, rgb.Length);

          this.image = new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(), bitmapInfo, provider, null, false, CGColorRenderingIntent.Default);

          // Pixels is released once converted; later reads return the stored image.
          this.pixels = null;
        }

        return this.image;
      }
    }

    internal void Initialize(object[] rendererInfo)
    {
      // Only whether the first entry is non-null matters. TileRenderManager passes its graphic
      // renderer factory there.
      this.hasCustomRenderer = (rendererInfo[0] != null);
    }

    internal void ReleaseImage()
    {
      if (this.image != null)
        this.image.Dispose();
    }

    internal int[] Pixels
    {
      get { return this.pixels; }
      set { this.pixels = value; }
    }
  }
}
