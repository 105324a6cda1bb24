/*
 * Samples an image with three bytes per pixel and produces packed 32-bit colours for a run of
 * output pixels. For each pixel it maps the position through filterEnabled, sums a weighted
 * footprint of source pixels using weights from the short table in reasonInitialized.ExitNode, and
 * divides by the total weight. filterEnabled is started with AttachStream before the run and
 * replaced through DialogSettings.JoinPage after each pixel.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Content;
  using MivaFen.Core;
  using MivaFen.Graphics;
  using MivaFen.Rendering.Core;

  internal class TextFileList : QueueContext
  {
    protected byte[] lineAvailable;
    protected int nextMessage;
    protected int captionLength;
    protected int parentHandler = 14;

    internal TextFileList(PdfVisualImage image, DialogSettings interpolator, DockingPaneResolver filter, byte opacity)
      : base(image, interpolator, filter, opacity)
    {
      // Three bytes per source pixel, and the whole image is read from the first strip.
      syncObjectSet = 3;
      nextMessage = image.Width;
      captionLength = image.Height;
      lineAvailable = ((PdfImageStream)image.ImageStream).Strips[0];
    }

    internal override void FreeSelection(int[] target, int offset, int x, int y, int length)
    {
      filterEnabled.AttachStream(x + dataInitialized, y + reasonHandle, length);
      int[] ab = new int[3];
      int b = 0;
      uint t = reasonInitialized.TestStream;
      int tp = (int)t << 8;
      int rx = ((int)t * previousId >> 1);
      int nx = ((int)t * nodeAvailable >> 1);
      short[] so = (short[])reasonInitialized.ExitNode;

      do
      {
        // Accumulators start at 8192 before the weighted sums, and k collects the total weight
        // that later divides them.
        ab[0] = ab[1] = ab[2] = 8192;

        filterEnabled.QuotePage(ref x, ref y);

        x += optionsEnabled - rx;
        y += valuesInstance - nx;

        // Coordinates carry an 8-bit fraction: the high part picks the source row or column, and
        // the low byte sets the first weight-table index.
        int j = (y >> 8);
        int jF = ((255 - (y & 255)) * nodeInitialized) >> 8;

        int k = 0;
        int l = (x >> 8);
        int mF = ((255 - (x & 255)) * variableToken) >> 8;
        int mp = mF;
        int lp = l;

        int jp = j;
        int qp = lp;

        for (int jr = jp; ; )
        {
          jr = jp;

          // Rows and columns outside the image are clamped to the nearest edge, so border pixels
          // repeat.
          if (jr < 0)
          {
            jr = 0;
          }
          else if (jr >= captionLength)
          {
            jr = captionLength - 1;
          }

          int c1 = so[jF];

          mF = mp;

          while (true)
          {
            qp = lp;

            if (qp < 0)
            {
              qp = 0;
            }
            else if (qp >= nextMessage)
            {
              qp = nextMessage - 1;
            }

            // Rows are addressed bottom-up, so image row jr sits at stored row captionLength - jr
            // - 1.
            b = (((captionLength - jr - 1) * nextMessage) + qp) * syncObjectSet;

            int c2 = so[mF];

            // Two table entries are multiplied with rounding: 16384 and 16384 give (268435456 +
            // 8192) >> 14 = 16384.
            int hg = ((c1 * c2) + 8192) >> parentHandler;

            ab[0] += lineAvailable[b + 0] * hg;
            ab[1] += lineAvailable[b + 1] * hg;
            ab[2] += lineAvailable[b + 2] * hg;
            k += hg;

            mF += variableToken;
            if (mF >= tp)
              break;

            lp++;
          }

          jF += nodeInitialized;
          if (jF >= tp)
            break;

          lp = l;
          jp++;
        }

        ab[0] /= k;
        ab[1] /= k;
        ab[2] /= k;

        if (ab[0] < 0)
          ab[0] = 0;
        if (ab[1] < 0)
          ab[1] = 0;
        if (ab[2] < 0)
          ab[2] = 0;

        if (ab[0] > 255)
          ab[0] = 255;
        if (ab[1] > 255)
          ab[1] = 255;
        if (ab[2] > 255)
          ab[2] = 255;

        // Alpha comes only from lineToken: 255 gives (255 * 255 + 255) >> 8 = 255, and 128 gives
        // 128.
        target[offset] = (((255 * lineToken + 255) >> 8 << 24) + (ab[0] << 16) + (ab[1] << 8) + ab[2]);

        offset++;

        filterEnabled = DialogSettings.JoinPage(filterEnabled);

        // As a do-while, the loop writes one pixel even when length is 0.
        length--;
      } while (length > 0);
    }
  }
}
