/*
 * Resamples an indexed image into ARGB output pixels through a palette of 4 bytes per entry.
 * ReplaceControl runs the same filtered averaging as the direct-colour path, but each source
 * sample comes from ViewStream. The base ViewStream returns 0, and subclasses override it to
 * return a palette index for a column and a stored row. The four bytes of that palette entry are
 * weighted and summed, and the alpha is scaled by timerLength before packing.
 */
using MivaFen.Content;
using MivaFen.Core;

#nullable enable
namespace MivaFen.Render.Uwp
{
  internal class ControlInvoker : SolutionList
  {
    protected byte[]? optionsCache;
    protected int previousValues;	//ширина изображения
    protected int lastName;	//высота изображения
    /// <summary>
    /// Palette: entry i occupies bytes 4*i to 4*i+3, and the fourth byte is used as alpha; index 5
    /// reads bytes 20 to 23.
    /// </summary>
    protected byte[]? nameCount;
    protected int sessionLength = 14;

    internal ControlInvoker(PdfVisualImage image, LineLoader transform, XmlFileQueue options, byte[] palette, byte alpha)
      : base(image, transform, options, alpha)
    {
      wrapperAvailable = 1;
      nameCount = palette;

      previousValues = image.Width;
      lastName = image.Height;
      optionsCache = ((image.ImageStream) as PdfImageStream)!.Strips![0];
    }

    /// <summary>
    /// Returns the palette index at column x, stored row y. ReplaceControl passes coordinates here
    /// unclamped, so any clamping is left to the override.
    /// </summary>
    internal virtual int ViewStream(int x, int y)
    {
      return 0;
    }

    /// <summary>
    /// Fills buffer with palette indices for a rectangle; the base version does nothing.
    /// </summary>
    internal virtual void ViewMethod(int left, int top, int width, int height, byte[] buffer)
    {
    }

    internal override void ReplaceControl(int[] pixels, int offset, int x, int y, int count)
    {
      propStoreCollection!.ProcessDatabase(x + wrapperCache, y + versionCache, count);
      int[] buff = new int[4];
      int index = 0;

      uint delta = addressCache!.EnableTeltanex;

      int filterEnd = (int)delta << 8;
      int shiftX = (int)delta * handlerMap >> 1;
      int shiftY = (int)delta * timerHandle >> 1;

      short[] filter = addressCache.SaveDevice!;

      // The body runs at least once per call, so a count of 0 still writes one pixel.
      do
      {
        propStoreCollection!.InsertAction(ref x, ref y);
        x += pathCache - shiftX;
        y += fontEnabled - shiftY;
        //коэффициенты для красного, зеленого и синего цвета
        buff[0] = buff[1] = buff[2] = buff[3] = 8192;
        int offset_y = y >> 8;
        int dif_wly = (255 - (y & 255)) * valuesInitialized >> 8;
        int buf_weight = 0;

        int offset_x = x >> 8;
        int dif_wlx = (255 - (x & 255)) * filterCollection >> 8;

        // The first sample is fetched before the loops, and each later one after a column or row
        // step; the row is flipped as lastName - h - 1.
        index = ViewStream(offset_x, lastName - offset_y - 1);
        int m1 = offset_x;
        int h = offset_y;

        while (true)
        {
          int w8 = filter[dif_wly];
          int filter_ptr = dif_wlx;

          while (true)
          {
            int weight = (w8 * filter[filter_ptr] + 8192) >> sessionLength;
            buff[0] += nameCount![index * 4] * weight;
            buff[1] += nameCount[index * 4 + 1] * weight;
            buff[2] += nameCount[index * 4 + 2] * weight;
            buff[3] += nameCount[index * 4 + 3] * weight;
            buf_weight += weight;

            filter_ptr += filterCollection;

            if (filter_ptr >= filterEnd) break;
            ++m1;
            index = ViewStream(m1, lastName - h - 1);
          }
          dif_wly += valuesInitialized;

          if (dif_wly >= filterEnd) break;
          m1 = offset_x;
          ++h;
          index = ViewStream(m1, lastName - h - 1);
        }
        buff[0] /= buf_weight;
        buff[1] /= buf_weight;
        buff[2] /= buf_weight;
        buff[3] /= buf_weight;

        if (buff[0] < 0) buff[0] = 0;
        if (buff[1] < 0) buff[1] = 0;
        if (buff[2] < 0) buff[2] = 0;
        if (buff[3] < 0) buff[3] = 0;
        if (buff[3] > 255) buff[3] = 255;

        buff[3] = (buff[3] * timerLength + 255) >> 8; // прозрачность как для int, чтобы не умножать каждый цвет в формуле

        if (buff[0] > 255) buff[0] = 255;
        if (buff[1] > 255) buff[1] = 255;
        if (buff[2] > 255) buff[2] = 255;

        // buff[3] is already scaled here, unlike the direct-colour path, which scales alpha while
        // packing.
        pixels[offset] = (buff[3] << 24) + (buff[0] << 16) + (buff[1] << 8) + buff[2];
        offset++;
        // Replaces propStoreCollection with the value derived from it, ready for the next pixel's
        // InsertAction.
        propStoreCollection = LineLoader.AddGroup(propStoreCollection!);
      } while (--count > 0);
    }
  }
}
