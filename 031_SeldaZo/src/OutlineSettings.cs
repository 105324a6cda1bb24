/*
 * Fills a run of packed 32-bit output values by bilinear sampling of a source with 3 bytes per
 * pixel, using a fixed alpha taken from urlInitialized. The loop matches the one in DialogStack,
 * except that no source byte is tested as alpha and no second serializer is involved. rootManager
 * yields each fixed-point source position and is replaced through
 * AssistantSerializer.DetachAssembly after every written value.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
  // Performs bilinear filtering on the transformation.
  // This filtering takes a weighted average of the 4 pixels around the
  // reverse transformed position and then plots the resulting pixel.
  // Pixels outside the source image are clipped to its edges.
  internal class OutlineSettings : PaneSerializer
  {
    internal OutlineSettings(PdfVisualImage process, AssistantSerializer frame, byte opacity)
        : base(process, frame, opacity)
    {
      this.namesInstance = 3;
    }

    internal override void ExtractToolbar(int[] considerLines, int considerPage, int symbol, int place, int geometry)
    {
      // The start coordinates are shifted by handlerToken and lastWindow, which are 0.5 each
      // unless changed.
      this.rootManager.ConnectNode(symbol + this.handlerToken, place + this.lastWindow, geometry);

      byte[] palette = ((this.rootQuery.ImageStream) as PdfImageStream).Strips[0];

      int width, height, pixel;

      height = this.rootQuery.Width;
      width = this.rootQuery.Height;

      int[] attribute = new int[this.namesInstance];
      // geometry is the number of output values; the do-while loop still writes one when it is 0.
      int pos, n = geometry;

      int /*Weight for 4 pixels*/ weight;

      do
      {
        int u = 0, v = 0;
        rootManager.ChangeWindow(ref u, ref v);
        u -= (this.nodeCount); v -= (this.activeWindow);

        // u and v carry 8 fractional bits: the shift picks the source pixel, and the mask below
        // keeps the fraction from 0 to 255.
        int iu = u >> handlerInstance;
        int iv = v >> handlerInstance;

        // 0x8000 is half of the 65536 total weight, so the later shift by 16 rounds each channel
        // to nearest.
        attribute[0] = attribute[1] = attribute[2] = 0x8000;


        u &= lockLength;
        v &= lockLength;

        int /*Current*/ x, y;
        // Formula

        //p(x,y) = (1-x)(1-y)p(0,0) + x(1-y)p(1,0) + (1-x)yp(0,1) + xyp(1,1)
        // (1-x)(1-y)p(0,0)  (1-x)yp(0,1)
        // x(1-y)p(1,0)      xyp(1,1)

        // Clip to bounds. Sometimes, rounding may cause a width/height overflow, so this is needed to avoid it.
        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = iu + 0;
        if (x < 0) x = 0; if (x >= height) x = height - 1;
        y = iv + 0;
        if (y < 0) y = 0; if (y >= width) y = width - 1;

        // Rows are addressed bottom-up from the image height, and each pixel takes three bytes,
        // one per channel.
        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = (lastLog - u) * (lastLog - v);

        // With u = v = 128, each of the four weights is 16384, giving an even average of the
        // neighbours.
        attribute[0] += weight * palette[pos++]; attribute[1] += weight * palette[pos++]; attribute[2] += weight * palette[pos];

        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = iu + 1;
        if (x < 0) x = 0; if (x >= height) x = height - 1;

        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = u * (lastLog - v);

        attribute[0] += weight * palette[pos++]; attribute[1] += weight * palette[pos++]; attribute[2] += weight * palette[pos];

        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = iu + 0;
        if (x < 0) x = 0; if (x >= height) x = height - 1;
        y = iv + 1;
        if (y < 0) y = 0; if (y >= width) y = width - 1;

        if (y >= width)
          y = width - 1;

        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = (lastLog - u) * v;

        attribute[0] += weight * palette[pos++]; attribute[1] += weight * palette[pos++]; attribute[2] += weight * palette[pos];

        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = iu + 1;
        if (x < 0) x = 0; if (x >= height) x = height - 1;

        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = u * v;

        attribute[0] += weight * palette[pos++]; attribute[1] += weight * palette[pos++]; attribute[2] += weight * palette[pos];

        // Modify Pixel
        considerLines[considerPage] = (this.urlInitialized << 24)
          + ((attribute[0] >> 16) << 16) + ((attribute[1] >> 16) << 8) + ((attribute[2] >> 16));

        // The value just written has urlInitialized as its top byte, so every output value gets
        // the same alpha.
        considerPage++;
        rootManager = AssistantSerializer.DetachAssembly(rootManager);
        n--;
      }
      while (n > 0);
    }
  }
}
