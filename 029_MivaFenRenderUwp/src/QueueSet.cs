/*
 * Composites a source onto a destination with a difference blend, in effect the absolute
 * difference of source and destination colours, under a per-pixel coverage mask. Only the four
 * EditView overloads are overridden: packed-int and four-byte-per-pixel destinations, each with
 * either a per-pixel source or one source colour. The other GroupStack operations keep their base
 * behaviour. Unlike MenuToken, the mask here scales all four source channels, not only alpha.
 */
using System;

namespace MivaFen.Render.Uwp
{

  internal class QueueSet : GroupStack
  {
    /// <summary>
    /// Per-pixel int source and destination with alpha in bits 24-31. Pixel i reads the source at
    /// timerCollection + i and the mask at rootData + i, and it updates the destination at
    /// activeTimer + i.
    /// </summary>
    internal override void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      unchecked
      {
        byte buttonText;
        byte buttonIcon;
        byte pageNumber;
        byte totalPages;

        byte offAlignment;
        byte dataUri;
        byte toggleType;
        byte newTab;

        for (int i = 0; i < currentContainer; i++)
        {
          // A zero mask byte leaves the destination pixel as it was.
          if (generatorCount[rootData + i] != 0)
          {
            toggleType = (byte)((previousReason[timerCollection + i] >> 24) & 0xff);
            offAlignment = (byte)((previousReason[timerCollection + i] >> 16) & 0xff);
            dataUri = (byte)((previousReason[timerCollection + i] >> 8) & 0xff);
            newTab = (byte)((previousReason[timerCollection + i] >> 0) & 0xff);

            // Scales every source channel by the mask with round-up. The scaling is monotonic, so
            // a colour that did not exceed alpha still does not. A mask of 255 would leave each
            // channel unchanged and is skipped.
            if (generatorCount[rootData + i] < 255)
            {
              offAlignment = (byte)((offAlignment * generatorCount[rootData + i] + 255) >> 8);
              dataUri = (byte)((dataUri * generatorCount[rootData + i] + 255) >> 8);
              newTab = (byte)((newTab * generatorCount[rootData + i] + 255) >> 8);
              toggleType = (byte)((toggleType * generatorCount[rootData + i] + 255) >> 8);
            }

            // The +255 round-up keeps any nonzero alpha nonzero, so this skips only source pixels
            // that were transparent before scaling.
            if (toggleType != 0)
            {
              buttonText = (byte)((valuesDisposed[activeTimer + i] >> 24) & 0xff);
              buttonIcon = (byte)((valuesDisposed[activeTimer + i] >> 16) & 0xff);
              pageNumber = (byte)((valuesDisposed[activeTimer + i] >> 8) & 0xff);
              totalPages = (byte)((valuesDisposed[activeTimer + i] >> 0) & 0xff);

              // blend difference: Cs + Cd - 2 * min (Cd*as, Cs*ad)
              buttonIcon = (byte)(offAlignment + buttonIcon - ((2 * Math.Min((int)offAlignment * buttonText, (int)buttonIcon * toggleType) + 255) >> 8));
              // The same formula per channel; 2*min(...) + 255 is shifted before subtracting, so
              // the result rounds down. With both alphas 255, Cs 200 and Cd 100 give min(51000,
              // 25500) = 25500 and (51000 + 255) >> 8 = 200, so 200 + 100 - 200 = 100.
              pageNumber = (byte)(dataUri + pageNumber - ((2 * Math.Min((int)dataUri * buttonText, (int)pageNumber * toggleType) + 255) >> 8));
              totalPages = (byte)(newTab + totalPages - ((2 * Math.Min((int)newTab * buttonText, (int)totalPages * toggleType) + 255) >> 8));
              // Alpha combines as Sa + Da - Sa*Da/255, independent of the colour formula.
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              // Repacks alpha into the top byte and the colours below, in unpack order.
              valuesDisposed[activeTimer + i] = (buttonText << 24) + (buttonIcon << 16) + (pageNumber << 8) + totalPages;
            }
          }
        }
      }
    }

    /// <summary>
    /// Single packed source colour applied to all pixels. It is unpacked inside the loop because
    /// the mask scaling overwrites all four channel variables, so unpacking it once would compound
    /// the scaling across pixels.
    /// </summary>
    internal override void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      unchecked
      {
        byte buttonText;
        byte buttonIcon;
        byte pageNumber;
        byte totalPages;

        byte offAlignment;
        byte dataUri;
        byte toggleType;
        byte newTab;

        for (int i = 0; i < currentContainer; i++)
        {
          if (timerCollection[generatorCount + i] != 0)
          {
            toggleType = (byte)((previousReason >> 24) & 0xff);
            offAlignment = (byte)((previousReason >> 16) & 0xff);
            dataUri = (byte)((previousReason >> 8) & 0xff);
            newTab = (byte)((previousReason >> 0) & 0xff);

            if (timerCollection[generatorCount + i] < 255)
            {
              offAlignment = (byte)((offAlignment * timerCollection[generatorCount + i] + 255) >> 8);
              dataUri = (byte)((dataUri * timerCollection[generatorCount + i] + 255) >> 8);
              newTab = (byte)((newTab * timerCollection[generatorCount + i] + 255) >> 8);
              toggleType = (byte)((toggleType * timerCollection[generatorCount + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              buttonText = (byte)((valuesDisposed[activeTimer + i] >> 24) & 0xff);
              buttonIcon = (byte)((valuesDisposed[activeTimer + i] >> 16) & 0xff);
              pageNumber = (byte)((valuesDisposed[activeTimer + i] >> 8) & 0xff);
              totalPages = (byte)((valuesDisposed[activeTimer + i] >> 0) & 0xff);

              // Same difference formula as the per-pixel overload, applied to the mask-scaled copy
              // of the shared colour.
              buttonIcon = (byte)(offAlignment + buttonIcon - ((2 * Math.Min((int)offAlignment * buttonText, (int)buttonIcon * toggleType) + 255) >> 8));
              pageNumber = (byte)(dataUri + pageNumber - ((2 * Math.Min((int)dataUri * buttonText, (int)pageNumber * toggleType) + 255) >> 8));
              totalPages = (byte)(newTab + totalPages - ((2 * Math.Min((int)newTab * buttonText, (int)totalPages * toggleType) + 255) >> 8));
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              valuesDisposed[activeTimer + i] = (buttonText << 24) + (buttonIcon << 16) + (pageNumber << 8) + totalPages;
            }
          }
        }
      }

    }

    /// <summary>
    /// Four bytes per pixel in both source and destination, with colours at offsets 0-2 and alpha
    /// at offset 3, so pixel i starts at offset + 4i. The mask stays one byte per pixel.
    /// </summary>
    internal override void EditView(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      unchecked
      {
        byte buttonText;
        byte buttonIcon;
        byte pageNumber;
        byte totalPages;

        byte offAlignment;
        byte dataUri;
        byte toggleType;
        byte newTab;

        for (int i = 0; i < currentContainer; i++)
        {
          if (generatorCount[rootData + i] != 0)
          {
            // Source alpha is the fourth byte here, not the top byte of a packed int.
            offAlignment = previousReason[timerCollection + (i * 4) + 0];
            dataUri = previousReason[timerCollection + (i * 4) + 1];
            newTab = previousReason[timerCollection + (i * 4) + 2];
            toggleType = previousReason[timerCollection + (i * 4) + 3];

            if (generatorCount[rootData + i] < 255)
            {
              offAlignment = (byte)((offAlignment * generatorCount[rootData + i] + 255) >> 8);
              dataUri = (byte)((dataUri * generatorCount[rootData + i] + 255) >> 8);
              newTab = (byte)((newTab * generatorCount[rootData + i] + 255) >> 8);
              toggleType = (byte)((toggleType * generatorCount[rootData + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              buttonIcon = valuesDisposed[activeTimer + (i * 4) + 0];
              pageNumber = valuesDisposed[activeTimer + (i * 4) + 1];
              totalPages = valuesDisposed[activeTimer + (i * 4) + 2];
              buttonText = valuesDisposed[activeTimer + (i * 4) + 3];

              buttonIcon = (byte)(offAlignment + buttonIcon - ((2 * Math.Min((int)offAlignment * buttonText, (int)buttonIcon * toggleType) + 255) >> 8));
              pageNumber = (byte)(dataUri + pageNumber - ((2 * Math.Min((int)dataUri * buttonText, (int)pageNumber * toggleType) + 255) >> 8));
              totalPages = (byte)(newTab + totalPages - ((2 * Math.Min((int)newTab * buttonText, (int)totalPages * toggleType) + 255) >> 8));
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              valuesDisposed[activeTimer + (i * 4) + 0] = buttonIcon;
              valuesDisposed[activeTimer + (i * 4) + 1] = pageNumber;
              valuesDisposed[activeTimer + (i * 4) + 2] = totalPages;
              valuesDisposed[activeTimer + (i * 4) + 3] = buttonText;
            }
          }
        }
      }
    }

    /// <summary>
    /// Four-byte-per-pixel destination with one packed int source colour whose alpha is the top
    /// byte. The colour is re-read each pixel because the mask scaling overwrites it.
    /// </summary>
    internal override void EditView(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      unchecked
      {
        byte buttonText;
        byte buttonIcon;
        byte pageNumber;
        byte totalPages;

        byte offAlignment;
        byte dataUri;
        byte toggleType;
        byte newTab;

        for (int i = 0; i < currentContainer; i++)
        {
          if (timerCollection[generatorCount + i] != 0)
          {
            toggleType = (byte)((previousReason >> 24) & 0xff);
            offAlignment = (byte)((previousReason >> 16) & 0xff);
            dataUri = (byte)((previousReason >> 8) & 0xff);
            newTab = (byte)((previousReason >> 0) & 0xff);

            if (timerCollection[generatorCount + i] < 255)
            {
                offAlignment = (byte)((offAlignment * timerCollection[generatorCount + i] + 255) >> 8);
                dataUri = (byte)((dataUri * timerCollection[generatorCount + i] + 255) >> 8);
                newTab = (byte)((newTab * timerCollection[generatorCount + i] + 255) >> 8);
                toggleType = (byte)((toggleType * timerCollection[generatorCount + i] + 255) >> 8);
            }

            // Reached only for pixels whose mask and source alpha are both nonzero.
            if (toggleType != 0)
            {
              buttonIcon = valuesDisposed[activeTimer + (i * 4) + 0];
              pageNumber = valuesDisposed[activeTimer + (i * 4) + 1];
              totalPages = valuesDisposed[activeTimer + (i * 4) + 2];
              buttonText = valuesDisposed[activeTimer + (i * 4) + 3];

              buttonIcon = (byte)(offAlignment + buttonIcon - ((2 * Math.Min((int)offAlignment * buttonText, (int)buttonIcon * toggleType) + 255) >> 8));
              pageNumber = (byte)(dataUri + pageNumber - ((2 * Math.Min((int)dataUri * buttonText, (int)pageNumber * toggleType) + 255) >> 8));
              totalPages = (byte)(newTab + totalPages - ((2 * Math.Min((int)newTab * buttonText, (int)totalPages * toggleType) + 255) >> 8));
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              // Written back in read order, alpha last.
              valuesDisposed[activeTimer + (i * 4) + 0] = buttonIcon;
              valuesDisposed[activeTimer + (i * 4) + 1] = pageNumber;
              valuesDisposed[activeTimer + (i * 4) + 2] = totalPages;
              valuesDisposed[activeTimer + (i * 4) + 3] = buttonText;
            }
          }
        }
      }
    }
  }
}
