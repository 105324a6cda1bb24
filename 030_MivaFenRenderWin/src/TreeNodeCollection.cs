/*
 * Resamples an image stored at four bytes per pixel into packed ARGB integers, using a weighted
 * filter whose weights are products of row and column table entries. The constructor takes the
 * image's width, its height and the first strip of its stream as the source bytes. AddPlugin
 * primes reasonCount with the run, then reads each output pixel's source coordinates through
 * PublishAspect as fixed point with eight fractional bits. It sums the weighted bytes of nearby
 * source pixels, then clamps and packs the result. An optional decodeColor supplies alpha for the
 * same run, and that alpha replaces the computed alpha at the end.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Content;
  using MivaFen.Rendering.RenderingSurfaces;
  using MivaFen.Core;

  internal class TreeNodeCollection : SymbolSerializer
  {
    private ActionLayout decodeColor;
    protected byte[] generatorToken;
    protected int nodePosition;
    protected int filterMap;
    /// <summary>
    /// This is the shift that brings the product of two table weights back down; 8192 is added
    /// first so the shift rounds to nearest.
    /// </summary>
    protected int previousManager = 14;

    internal TreeNodeCollection(PdfVisualImage image, FileStack buffer, XmlFileEventArgs parameters, byte isStencil, ActionLayout decodeColor)
      : base(image, buffer, parameters, isStencil)
    {
      this.lastId = 4;
      this.nodePosition = image.Width;
      this.filterMap = image.Height;
      this.decodeColor = decodeColor;
      this.generatorToken = ((PdfImageStream)image.ImageStream).Strips[0];
    }

    internal override void AddPlugin(int[] pixels, int offset, int left, int top, int length)
    {
      this.reasonCount.InsertStream(left + this.pathEnabled, top + this.uriLength, length);

      int[] truecolor = new int[4];
      int idx = 0;
      int startOffset = offset;
      uint xMap = this.handler.ChangeFile;
      int xMapFactor = (int)xMap << 8;
      int xMapOffsetPrecalculated = (int)xMap * this.messageCollection >> 1;
      int yMapOffsetPrecalculated = (int)xMap * this.activeLine >> 1;
      short[] xMemOffsetPrecalculated = this.handler.AttachMemory;
      int[] alphas = new int[length];

      // Alpha for the whole run is filled in before the pixel loop so it can be applied
      // afterwards.
      if (this.decodeColor != null)
      {
        this.decodeColor.AddPlugin(alphas, 0, left, top, length);
      }

      // The loop body runs before length is tested, so length must be at least 1.
      do
      {
        this.reasonCount.PublishAspect(ref left, ref top);

        left += this.nextNode - xMapOffsetPrecalculated;
        top += this.dataInstance - yMapOffsetPrecalculated;

        truecolor[0] = truecolor[1] = truecolor[2] = truecolor[3] = 8192;

        // The integer part (top >> 8) picks the first source row, and the fraction sets where the
        // weight-table index starts. For example, top = 0x0340 gives row 3 and a start of (255 -
        // 0x40) * nodeID >> 8.
        int px256 = top >> 8;
        int pxDelta = ((255 - (top & 0xFF)) * this.nodeID) >> 8;

        int weightSum = 0;

        int yShift = left >> 8;
        int xyDelta = ((255 - (left & 0xFF)) * this.childLine) >> 8;
        int xyNext = xyDelta;
        int xShft = yShift;


        // The outer loop walks source rows and the inner loop walks source columns. Each loop
        // advances its table index by nodeID or childLine and stops once the index reaches xMap <<
        // 8.
        int xo, yo, xIt = px256;
        do
        {
          yo = xIt;
          // Rows and columns outside the image are clamped to the nearest edge pixel.
          if (yo < 0)
          {
            yo = 0;
          }
          else if (yo >= this.filterMap)
          {
            yo = this.filterMap - 1;
          }

          int yOffs1x = xMemOffsetPrecalculated[pxDelta];
          xyDelta = xyNext;
          do
          {
            xo = xShft;
            if (xo < 0)
            {
              xo = 0;
            }
            else if (xo >= this.nodePosition)
            {
              xo = this.nodePosition - 1;
            }

            // Rows are stored bottom-up, so source row yo is read from stored row filterMap - yo -
            // 1, at four bytes per pixel.
            idx = (((this.filterMap - yo - 1) * this.nodePosition + xo) * this.lastId);

            // The weight is the product of the row and column table entries, rounded and shifted
            // down by previousManager bits.
            int w = ((yOffs1x * xMemOffsetPrecalculated[xyDelta] + 8192) >> this.previousManager);

            truecolor[0] += this.generatorToken[idx] * w;
            truecolor[1] += this.generatorToken[idx + 1] * w;
            truecolor[2] += this.generatorToken[idx + 2] * w;
            truecolor[3] += this.generatorToken[idx + 3] * w;
            weightSum += w;

            xyDelta += this.childLine;
            if (xyDelta >= xMapFactor)
            {
              break;
            }

            xShft++;
          }
          while (true);

          pxDelta += this.nodeID;
          if (pxDelta >= xMapFactor)
          {
            break;
          }

          xShft = yShift;
          xIt++;
        }
        while (true);

        // Dividing by the sum of the weights normalises the result. The table entries are signed
        // shorts, so each channel is clamped to 0 through 255 below.
        truecolor[0] /= weightSum;
        truecolor[1] /= weightSum;
        truecolor[2] /= weightSum;
        truecolor[3] /= weightSum;

        if (truecolor[0] < 0)
        {
          truecolor[0] = 0;
        }

        if (truecolor[1] < 0)
        {
          truecolor[1] = 0;
        }

        if (truecolor[2] < 0)
        {
          truecolor[2] = 0;
        }

        if (truecolor[3] < 0)
        {
          truecolor[3] = 0;
        }

        if (truecolor[3] > 255)
        {
          truecolor[3] = 255;
        }

        if (truecolor[0] > 255)
        {
          truecolor[0] = 255;
        }

        if (truecolor[1] > 255)
        {
          truecolor[1] = 255;
        }

        if (truecolor[2] > 255)
        {
          truecolor[2] = 255;
        }

        // Source bytes 0, 1 and 2 go to bits 16, 8 and 0, and byte 3 becomes alpha, scaled by
        // nextGenerator. For example, alpha 255 with nextGenerator 128 gives (32640 + 255) >> 8 =
        // 128.
        pixels[offset] = ((((truecolor[3] * this.nextGenerator + 0xFF) >> 8) << 24) + (truecolor[0] << 16) + (truecolor[1] << 8) + (truecolor[2]));

        offset++;
        // Replaces the iterator with the one for the next output pixel.
        this.reasonCount = FileStack.CheckLine(this.reasonCount);
        length--;
      }
      while (length > 0);

      if (this.decodeColor != null)
      {
        for (int i = 0; i < alphas.Length; i++)
        {
          // Keeps the color bits and replaces alpha with the low byte of the decoded value, scaled
          // by nextGenerator in the same way.
          pixels[startOffset + i] = (pixels[startOffset + i] & 0x00FFFFFF) + ((((alphas[i] & 0xFF) * this.nextGenerator + 0xFF) >> 8) << 24);
        }
      }
    }
  }
}
