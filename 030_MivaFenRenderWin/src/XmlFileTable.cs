/*
 * Samples an image with four bytes per pixel into packed 32-bit colours, using a separable
 * weighted filter and carrying the fourth byte as alpha. An optional alphaSource can supply alpha
 * for the same run. It is sampled into a side array before the main loop, and its values then
 * replace the top byte of each written pixel. The image's own fourth byte, scaled by lineToken, is
 * used only when alphaSource is null.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Content;
  using MivaFen.Core;
  using MivaFen.Graphics;
  using MivaFen.Rendering.Core;

  internal class XmlFileTable : QueueContext
  {
    /// <summary>
    /// Optional; null keeps the image's own alpha channel.
    /// </summary>
    private ConfigTree alphaSource;
    protected byte[] lineAvailable;
    protected int nextMessage;
    protected int captionLength;
    protected int parentHandler = 14;

    internal XmlFileTable(PdfVisualImage image, DialogSettings interpolator, DockingPaneResolver filter, byte opacity, ConfigTree alphaSource)
      : base(image, interpolator, filter, opacity)
    {
      syncObjectSet = 4;
      nextMessage = image.Width;
      captionLength = image.Height;
      this.alphaSource = alphaSource;
      lineAvailable = ((PdfImageStream)image.ImageStream).Strips[0];
    }

    internal override void FreeSelection(int[] target, int offset, int x, int y, int length)
    {
      filterEnabled.AttachStream(x + dataInitialized, y + reasonHandle, length);
      int[] ab = new int[4];
      int b = 0;
      // Saves the starting offset, because offset advances during the loop and the alpha pass must
      // revisit the same pixels.
      int pp = offset;
      uint w = reasonInitialized.TestStream;
      int wp = (int)w << 8;
      int rx = ((int)w * previousId >> 1);
      int nx = ((int)w * nodeAvailable >> 1);
      short[] so = (short[])reasonInitialized.ExitNode;
      int[] luu = new int[length];
      if (alphaSource != null)
      {
        // This call comes before the loop because filterEnabled.QuotePage and the offsets added
        // after it change x and y in place.
        alphaSource.FreeSelection(luu, 0, x, y, length);
      }

      do
      {
        ab[0] = ab[1] = ab[2] = ab[3] = 8192;

        filterEnabled.QuotePage(ref x, ref y);

        x += optionsEnabled - rx;
        y += valuesInstance - nx;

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

            // Four bytes per pixel, with rows stored bottom-up at captionLength - jr - 1.
            b = (((captionLength - jr - 1) * nextMessage) + qp) * syncObjectSet;

            int c2 = so[mF];

            // Weights are rounded as (c1 * c2 + 8192) >> 14, and the total in k divides all four
            // sums.
            int hg = ((c1 * c2) + 8192) >> parentHandler;

            ab[0] += lineAvailable[b + 0] * hg;
            ab[1] += lineAvailable[b + 1] * hg;
            ab[2] += lineAvailable[b + 2] * hg;
            ab[3] += lineAvailable[b + 3] * hg;
            k += hg;

            mF += variableToken;
            if (mF >= wp)
              break;

            lp++;
          }

          jF += nodeInitialized;
          if (jF >= wp)
            break;

          lp = l;
          jp++;
        }

        ab[0] /= k;
        ab[1] /= k;
        ab[2] /= k;
        ab[3] /= k;

        if (ab[0] < 0)
          ab[0] = 0;
        if (ab[1] < 0)
          ab[1] = 0;
        if (ab[2] < 0)
          ab[2] = 0;
        if (ab[3] < 0)
          ab[3] = 0;

        if (ab[3] > 255)
          ab[3] = 255;
        if (ab[0] > 255)
          ab[0] = 255;
        if (ab[1] > 255)
          ab[1] = 255;
        if (ab[2] > 255)
          ab[2] = 255;

        // Example: an alpha sum of 200 with lineToken 128 gives (25600 + 255) >> 8 = 100 in the
        // top byte.
        target[offset] = (((((ab[3] * lineToken) + 255) >> 8) << 24) + (ab[0] << 16) + (ab[1] << 8) + ab[2]);

        offset++;

        filterEnabled = DialogSettings.JoinPage(filterEnabled);

        length--;
      } while (length > 0);

      if (alphaSource != null)
      {
        for (int i = 0; i < luu.Length; i++)
        {
          // Keeps the low three colour bytes and replaces alpha with the low byte of the side
          // sample scaled by lineToken, so a side value of 255 with lineToken 255 gives 255.
          target[pp + i] = (target[pp + i] & 0x00FFFFFF) + ((((luu[i] & 255) * lineToken) + 255) >> 8 << 24);
        }
      }
    }
  }
}
