/*
 * Resamples a 4-byte-per-pixel image into a span of ARGB output pixels. The constructor takes the
 * width, the height and the first strip of the image stream. ReplaceControl maps each output pixel
 * through propStoreCollection, weights a block of source pixels with the filter table from
 * addressCache, and packs the averaged bytes. When a mask is given, its own ReplaceControl fills a
 * parallel buffer for the same span, and after the span is done the low byte of each of its values
 * replaces the alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

#nullable enable
namespace MivaFen.Render.Uwp
{
  internal class ContextEventArgs : SolutionList
  {
    private IconOptions? mask;

    /// <summary>
    /// Raw source bytes, four per pixel, with rows stored bottom-up as the index formula in
    /// ReplaceControl reads them.
    /// </summary>
    protected byte[]? optionsCache;
    protected int previousValues;	//ширина изображения
    protected int lastName;	//высота изображения
    protected int sessionLength = 14;

    internal ContextEventArgs(PdfVisualImage image, LineLoader transform, XmlFileQueue options, byte alpha, IconOptions mask)
      : base(image, transform, options, alpha)
    {
      wrapperAvailable = 4; // 4 ARGB

      previousValues = image.Width;
      lastName = image.Height;

      this.mask = mask;
      // Only the first strip is read, so that strip must hold at least Width*Height*4 bytes for
      // every clamped index to fit.
      optionsCache = ((image.ImageStream) as PdfImageStream)!.Strips![0];
    }

    internal override void ReplaceControl(int[] pixels, int offset, int x, int y, int count)
    {
      propStoreCollection!.ProcessDatabase(x + wrapperCache, y + versionCache, count);
      int[] buff = new int[4];
      int index = 0;
      // Start of the span. It is kept because offset advances per pixel and the mask pass rewrites
      // alpha from here.
      int firstPage = offset;

      uint delta = addressCache!.EnableTeltanex;

      // Coordinates and filter positions are fixed point with 8 fractional bits, so filterEnd is
      // delta taps of 256 each; both loops step through the table until they reach it.
      int filterEnd = (int)delta << 8;
      int shiftX = (int)delta * handlerMap >> 1;
      int shiftY = (int)delta * timerHandle >> 1;

      short[] filter = addressCache.SaveDevice!;
      int[] da = new int[count];

      if (mask != null)
      {
        mask.ReplaceControl(da, 0, x, y, count);
      }

      // The body runs at least once, so a count of 0 still writes one pixel.
      do
      {
        propStoreCollection!.InsertAction(ref x, ref y);
        x += pathCache - shiftX;
        y += fontEnabled - shiftY;
        //коэффициенты для красного, зеленого и синего цвета
        buff[0] = buff[1] = buff[2] = buff[3] = 8192;
        // The integer part picks the first source row, and the fraction picks where the row taps
        // start in the filter table; a y fraction of 128 with valuesInitialized 256 gives
        // (255-128)*256>>8 = 127.
        int offset_y = y >> 8;
        int dif_wly = (255 - (y & 255)) * valuesInitialized >> 8;
        int buf_weight = 0;

        int offset_x = x >> 8;
        int dif_wlx = (255 - (x & 255)) * filterCollection >> 8;

        int m1 = offset_x;
        int row = offset_y;

        while (true)
        {
          int h = row;
          // Rows outside the image repeat the nearest edge row, and columns are clamped the same
          // way below.
          if (h < 0)
            h = 0;
          else if (h >= lastName)
            h = lastName - 1;

          int w4 = filter[dif_wly];
          int filter_ptr = dif_wlx;

          while (true)
          {
            int k1 = m1;
            if (k1 < 0)
              k1 = 0;
            else if (k1 >= previousValues)
              k1 = previousValues - 1;

            // Rows are flipped, so h=0 reads the last stored row.
            index = ((lastName - h - 1) * previousValues + k1) * wrapperAvailable;

            // Product of the row and column filter entries, rounded by adding 8192 (half of 1<<14)
            // and shifted back down by sessionLength.
            int weight = (w4 * filter[filter_ptr] + 8192) >> sessionLength;
            buff[0] += optionsCache![index] * weight;
            buff[1] += optionsCache[index + 1] * weight;
            buff[2] += optionsCache[index + 2] * weight;
            buff[3] += optionsCache[index + 3] * weight;
            buf_weight += weight;

            filter_ptr += filterCollection;

            if (filter_ptr >= filterEnd) break;
            ++m1;
          }
          dif_wly += valuesInitialized;

          if (dif_wly >= filterEnd) break;
          m1 = offset_x;
          ++row;
        }
        // Dividing by the summed weight keeps the result on the byte scale whatever the table's
        // magnitude; the clamps then catch values pushed outside 0..255 by negative filter
        // entries.
        buff[0] /= buf_weight;
        buff[1] /= buf_weight;
        buff[2] /= buf_weight;
        buff[3] /= buf_weight;

        if (buff[0] < 0) buff[0] = 0;
        if (buff[1] < 0) buff[1] = 0;
        if (buff[2] < 0) buff[2] = 0;
        if (buff[3] < 0) buff[3] = 0;
        if (buff[3] > 255) buff[3] = 255;

        if (buff[0] > 255) buff[0] = 255;
        if (buff[1] > 255) buff[1] = 255;
        if (buff[2] > 255) buff[2] = 255;

        // Alpha is scaled by timerLength: buff[3]=255 with timerLength 128 gives (32640+255)>>8 =
        // 128. buff[0] goes to bits 16-23 and buff[2] to bits 0-7.
        pixels[offset] = ((buff[3] * timerLength + 255) >> 8 << 24) + (buff[0] << 16) + (buff[1] << 8) + buff[2];

        offset++;
        // The returned object replaces propStoreCollection, so the next pixel's InsertAction works
        // from it.
        propStoreCollection = LineLoader.AddGroup(propStoreCollection!);
      } while (--count > 0);

      if (mask != null)
      {
        for (int i = 0; i < da.Length; i++)
        {
          // Keeps the colour bits and replaces the alpha with the mask value's low byte, scaled by
          // timerLength with the same formula as the packing above.
          pixels[firstPage + i] = (int)((uint)pixels[firstPage + i] & 0xffffff) + (((da[i] & 255) * timerLength + 255) >> 8 << 24);
        }
      }
    }
  }
}
