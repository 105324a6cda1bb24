/*
 * Fills a run of packed 32-bit output values by bilinear sampling of a source with 4 bytes per
 * pixel, whose fourth byte acts as alpha. Each pass reads a fixed-point source position from
 * rootManager, blends the four surrounding pixels, writes one value, and replaces rootManager with
 * the result of AssistantSerializer.DetachAssembly. When a second PaneSerializer is given, it
 * first renders the same span into a scratch array, and its low bytes then replace the alpha of
 * every written value.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
  internal class DialogStack : PaneSerializer
  {
    PaneSerializer propManager;
    internal DialogStack(PdfVisualImage process, AssistantSerializer frame, byte opacity, PaneSerializer port) : base(process, frame, opacity)
    {
      this.namesInstance = 4;
      this.propManager = port;
    }

    internal override void ExtractToolbar(int[] considerLines, int considerPage, int symbol, int place, int geometry)
    {
      // The start point is offset by handlerToken and lastWindow, which are 0.5 each by default,
      // and passed on with the sample count.
      this.rootManager.ConnectNode(symbol + this.handlerToken, place + this.lastWindow, geometry);

      byte[] palette = ((this.rootQuery.ImageStream) as PdfImageStream).Strips[0];

      int width, height, pixel;

      // height holds the image width, which is used as row stride and x limit; width holds the
      // image height, which is used as y limit.
      height = this.rootQuery.Width;
      width = this.rootQuery.Height;

      int[] pixels = new int[this.namesInstance];
      int[] opacities = new int[geometry];
      int pos, start = considerPage, n = geometry;

      int /*Weight for 4 pixels*/ weight;

      // The second serializer writes geometry values into opacities from index 0; only their low
      // byte is used later.
      if (this.propManager != null)
      {
        this.propManager.ExtractToolbar(opacities, 0, symbol, place, geometry);
      }

      // Because this is a do-while loop, one value is written even when geometry is 0.
      do
      {
        int u = 0, v = 0;
        rootManager.ChangeWindow(ref u, ref v);
        // Subtracting 128, half of the 256 steps per pixel, centres the sample between source
        // pixels.
        u -= (this.nodeCount); v -= (this.activeWindow);

        int iu = u >> handlerInstance;
        int iv = v >> handlerInstance;

        // Starting at 0x8000, half of the 65536 total weight, makes the final shift by 16 round to
        // nearest.
        pixels[0] = pixels[1] = pixels[2] = pixels[3] = 0x8000;

        u &= lockLength;
        v &= lockLength;

        int /*Current*/ x, y;
        // Formula

        //p(x,y) = (1-x)(1-y)p(0,0) + x(1-y)p(1,0) + (1-x)yp(0,1) + xyp(1,1)
        // (1-x)(1-y)p(0,0)  (1-x)yp(0,1)
        // x(1-y)p(1,0)      xyp(1,1)

        // Clip to bounds. Sometimes, rounding may cause a width/height overflow, so this is needed to avoid it.
        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = iu;
        if (x < 0) x = 0; if (x >= height) x = height - 1;
        y = (iv);
        if (y < 0) y = 0; if (y >= width) y = width - 1;

        // Rows are addressed bottom-up from the image height, and each pixel takes namesInstance
        // (4) bytes.
        pos = (((this.rootQuery.Height - y - 1 ) * height + x) * namesInstance);

        // Weight
        weight = (lastLog - u) * (lastLog - v);

        // A zero fourth byte counts as white in the colour sums and adds nothing to alpha.
        if (palette[pos + 3] == 0)
        {
          pixels[0] += weight * 0xFF; pixels[1] += weight * 0xFF; pixels[2] += weight * 0xFF;
        }
        else
        {
          pixels[0] += weight * palette[pos++]; pixels[1] += weight * palette[pos++]; pixels[2] += weight * palette[pos++]; pixels[3] += weight * palette[pos];
        }

        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = iu + 1;
        if (x < 0) x = 0; if (x >= height) x = height - 1;

        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = (u) * (lastLog - v);

        if (palette[pos + 3] == 0)
        {
          pixels[0] += weight * 0xFF; pixels[1] += weight * 0xFF; pixels[2] += weight * 0xFF;
        }
        else
        {
          pixels[0] += weight * palette[pos++]; pixels[1] += weight * palette[pos++]; pixels[2] += weight * palette[pos++]; pixels[3] += weight * palette[pos];
        }

        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = (iu + 0);
        if (x < 0) x = 0; if (x >= height) x = height - 1;
        y = (iv + 1);
        if (y < 0) y = 0; if (y >= width) y = width - 1;

        if (y >= width) y = width - 1;

        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = (lastLog - u) * (v);

        if (palette[pos + 3] == 0)
        {
          pixels[0] += weight * 0xFF; pixels[1] += weight * 0xFF; pixels[2] += weight * 0xFF;
        }
        else
        {
          pixels[0] += weight * palette[pos++]; pixels[1] += weight * palette[pos++]; pixels[2] += weight * palette[pos++]; pixels[3] += weight * palette[pos];
        }

        // Clip the left/upper/right/lower pixels to stay within bounds.
        x = (iu + 1);
        if (x < 0) x = 0; if (x >= height) x = height - 1;

        pos = (((this.rootQuery.Height - y - 1) * height + x) * namesInstance);

        // Weight
        weight = (u) * (v);

        // The four weights always sum to 65536; with u = 64 and v = 192 they are 12288, 4096,
        // 36864 and 12288.
        if (palette[pos + 3] == 0)
        {
          pixels[0] += weight * 0xFF; pixels[1] += weight * 0xFF; pixels[2] += weight * 0xFF;
        }
        else
        {
          pixels[0] += weight * palette[pos++]; pixels[1] += weight * palette[pos++]; pixels[2] += weight * palette[pos++]; pixels[3] += weight * palette[pos];
        }

        // Modify Pixel
        considerLines[considerPage] = (((pixels[3] >> 16) * this.urlInitialized / 0xFF) << 24)
          + ((pixels[0] >> 16) << 16) + ((pixels[1] >> 16) << 8) + ((pixels[2] >> 16));

        // The value just stored holds alpha scaled by urlInitialized/255 in its top byte, followed
        // by the three colour sums shifted down by 16.
        considerPage++;
        rootManager = AssistantSerializer.DetachAssembly(rootManager);
        n--;
      }
      while (n > 0);

      if (this.propManager != null)
      {
        for (int i = 0; i < opacities.Length; i++)
        {
          // New alpha is (low byte × urlInitialized + 255) >> 8, so 255 with 255 gives 255 and a
          // zero low byte gives 0; the colour bytes are kept.
          considerLines[start + i] = (considerLines[start + i] & 0xFFFFFF) + ((((opacities[i] & 0xFF) * this.urlInitialized + 0xFF) >> handlerInstance) << 24);
        }
      }
    }
  }
}
