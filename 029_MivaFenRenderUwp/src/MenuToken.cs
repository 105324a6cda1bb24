/*
 * Composites a source onto a destination pixel by pixel with a color-dodge blend, weighting each
 * pixel's source alpha by a coverage mask byte. The four EditView overloads handle four-channel
 * destinations, stored either as packed ints with alpha in the top byte or as four bytes per pixel
 * with alpha last. AttachStub writes into three-byte destinations treated as fully opaque.
 * DetachMethod writes into one-byte destinations from a two-byte value-plus-alpha source. Each has
 * a per-pixel-source form and a single-colour form; ProcessImage is not overridden and keeps the
 * base NotSupportedException.
 */
namespace MivaFen.Render.Uwp
{

  internal class MenuToken : GroupStack
  {
    /// <summary>
    /// Blends int source pixels into int destination pixels in place for currentContainer pixels:
    /// pixel i reads the source at timerCollection + i and the mask at rootData + i, and it reads
    /// and writes the destination at activeTimer + i. Both ints pack alpha in bits 24-31 and three
    /// colour bytes below it.
    /// </summary>
    internal override void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      // unchecked keeps the (byte) narrowing casts truncating instead of throwing if the project
      // builds with overflow checking on.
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
          // A zero mask byte leaves the destination pixel exactly as it was.
          if (generatorCount[rootData + i] != 0)
          {
            toggleType = (byte)((previousReason[timerCollection + i] >> 24) & 0xff);
            offAlignment = (byte)((previousReason[timerCollection + i] >> 16) & 0xff);
            dataUri = (byte)((previousReason[timerCollection + i] >> 8) & 0xff);
            newTab = (byte)((previousReason[timerCollection + i] >> 0) & 0xff);

            // Scales the source alpha by the mask with round-up: alpha 255 and mask 128 give
            // (32640 + 255) >> 8 = 128. A mask of 255 would return the same alpha, so the multiply
            // is skipped. Because of the +255, a nonzero alpha never rounds to 0, so the check
            // below only skips transparent source pixels.
            if (generatorCount[rootData + i] < 255)
            {
              toggleType = (byte)((toggleType * generatorCount[rootData + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              buttonText = (byte)((valuesDisposed[activeTimer + i] >> 24) & 0xff);
              buttonIcon = (byte)((valuesDisposed[activeTimer + i] >> 16) & 0xff);
              pageNumber = (byte)((valuesDisposed[activeTimer + i] >> 8) & 0xff);
              totalPages = (byte)((valuesDisposed[activeTimer + i] >> 0) & 0xff);

              // Inverse alphas (255 - Da and 255 - Sa) weight the part of each colour that shows
              // where only one side covers the pixel.
              byte restoreComment = (byte)(255 - buttonText);
              byte zoomIndex = (byte)(255 - toggleType);

              // Cd*Sa products are kept as int because they reach 255 * 255 = 65025.
              int resultPng = buttonIcon * toggleType;
              int internalVector = pageNumber * toggleType;
              int resultSvb = totalPages * toggleType;

              // Cs*Da terms and Sa*Da; each channel below tests Cs*Da + Cd*Sa against Sa*Da.
              int verticalAlign = offAlignment * buttonText;
              int greenWeight = dataUri * buttonText;
              int blueWeight = newTab * buttonText;
              int alphaWeight = toggleType * buttonText;
              // Colour dodge per channel. If Cs*Da + Cd*Sa >= Sa*Da, the channel saturates to
              // Sa*Da + Cs*(255-Da) + Cd*(255-Sa); otherwise it is Cd*Sa / (255 - Cs*256/Sa) plus
              // the same two pass-through terms. In the first branch, + 255 >> 8 applies to the
              // whole sum because shift binds looser than +. With both alphas 255: Cs 200 and Cd
              // 100 give 76500 >= 65025, so (65025 + 255) >> 8 = 255. Cs 100 and Cd 50 take the
              // else branch: 12750 / (255 - 100) = 82.
              buttonIcon = (byte)((verticalAlign + resultPng) >= alphaWeight ? alphaWeight + offAlignment * restoreComment + buttonIcon * zoomIndex + 255 >> 8 : resultPng / (255 - ((offAlignment * 256) / toggleType)) + ((offAlignment * restoreComment + buttonIcon * zoomIndex + 255) >> 8));
              pageNumber = (byte)((greenWeight + internalVector) >= alphaWeight ? alphaWeight + dataUri * restoreComment + pageNumber * zoomIndex + 255 >> 8 : internalVector / (255 - ((dataUri * 256) / toggleType)) + ((dataUri * restoreComment + pageNumber * zoomIndex + 255) >> 8));
              totalPages = (byte)((blueWeight + resultSvb) >= alphaWeight ? alphaWeight + newTab * restoreComment + totalPages * zoomIndex + 255 >> 8 : resultSvb / (255 - ((newTab * 256) / toggleType)) + ((newTab * restoreComment + totalPages * zoomIndex + 255) >> 8));
              // Result alpha is Sa + Da - Sa*Da/255 with rounding; 128 and 128 give 256 - 64 =
              // 192.
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              // Repacks in the same order it unpacked: alpha in the top byte, then the three
              // colours.
              valuesDisposed[activeTimer + i] = (buttonText << 24) + (buttonIcon << 16) + (pageNumber << 8) + totalPages;
            }
          }
        }
      }
    }

    /// <summary>
    /// Same blend with one packed source colour for all pixels. The colour is unpacked inside the
    /// loop because the mask scaling overwrites toggleType, so unpacking it once would compound the
    /// scaling from pixel to pixel.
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
              toggleType = (byte)((toggleType * timerCollection[generatorCount + i] + 255) >> 8);
            }

            // Only alpha was scaled by the mask; the source colour bytes enter the blend at full
            // value.
            if (toggleType != 0)
            {
              buttonText = (byte)((valuesDisposed[activeTimer + i] >> 24) & 0xff);
              buttonIcon = (byte)((valuesDisposed[activeTimer + i] >> 16) & 0xff);
              pageNumber = (byte)((valuesDisposed[activeTimer + i] >> 8) & 0xff);
              totalPages = (byte)((valuesDisposed[activeTimer + i] >> 0) & 0xff);

              byte invDa = (byte)(255 - buttonText);
              byte invSa = (byte)(255 - toggleType);

              int resultPng = buttonIcon * toggleType;
              int internalVector = pageNumber * toggleType;
              int resultSvb = totalPages * toggleType;

              int verticalAlign = offAlignment * buttonText;
              int greenWeight = dataUri * buttonText;
              int blueWeight = newTab * buttonText;
              int alphaWeight = toggleType * buttonText;
              // Same dodge test and two branches as the per-pixel overload, with invDa and invSa
              // as the inverse alphas.
              buttonIcon = (byte)((verticalAlign + resultPng) >= alphaWeight ? alphaWeight + offAlignment * invDa + buttonIcon * invSa + 255 >> 8 : resultPng / (255 - ((offAlignment * 256) / toggleType)) + ((offAlignment * invDa + buttonIcon * invSa + 255) >> 8));
              pageNumber = (byte)((greenWeight + internalVector) >= alphaWeight ? alphaWeight + dataUri * invDa + pageNumber * invSa + 255 >> 8 : internalVector / (255 - ((dataUri * 256) / toggleType)) + ((dataUri * invDa + pageNumber * invSa + 255) >> 8));
              totalPages = (byte)((blueWeight + resultSvb) >= alphaWeight ? alphaWeight + newTab * invDa + totalPages * invSa + 255 >> 8 : resultSvb / (255 - ((newTab * 256) / toggleType)) + ((newTab * invDa + totalPages * invSa + 255) >> 8));
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              valuesDisposed[activeTimer + i] = (buttonText << 24) + (buttonIcon << 16) + (pageNumber << 8) + totalPages;
            }
          }
        }
      }

    }

    /// <summary>
    /// Byte-buffer form: source and destination use four bytes per pixel, with colours at offsets
    /// 0-2 and alpha at offset 3, so pixel i starts at offset + 4i. The mask still has one byte per
    /// pixel, at rootData + i.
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
            // Here source alpha is the fourth byte, not the top byte of a packed int.
            offAlignment = previousReason[timerCollection + (i * 4) + 0];
            dataUri = previousReason[timerCollection + (i * 4) + 1];
            newTab = previousReason[timerCollection + (i * 4) + 2];
            toggleType = previousReason[timerCollection + (i * 4) + 3];

            if (generatorCount[rootData + i] < 255)
            {
              toggleType = (byte)((toggleType * generatorCount[rootData + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              buttonIcon = valuesDisposed[activeTimer + (i * 4) + 0];
              pageNumber = valuesDisposed[activeTimer + (i * 4) + 1];
              totalPages = valuesDisposed[activeTimer + (i * 4) + 2];
              buttonText = valuesDisposed[activeTimer + (i * 4) + 3];

              byte restoreComment = (byte)(255 - buttonText);
              byte zoomIndex = (byte)(255 - toggleType);

              int resultPng = buttonIcon * toggleType;
              int internalVector = pageNumber * toggleType;
              int resultSvb = totalPages * toggleType;

              int verticalAlign = offAlignment * buttonText;
              int greenWeight = dataUri * buttonText;
              int blueWeight = newTab * buttonText;
              int alphaWeight = toggleType * buttonText;
              // Identical arithmetic to the packed-int overloads; only the way channels are
              // fetched and stored differs.
              buttonIcon = (byte)((verticalAlign + resultPng) >= alphaWeight ? alphaWeight + offAlignment * restoreComment + buttonIcon * zoomIndex + 255 >> 8 : resultPng / (255 - ((offAlignment * 256) / toggleType)) + ((offAlignment * restoreComment + buttonIcon * zoomIndex + 255) >> 8));
              pageNumber = (byte)((greenWeight + internalVector) >= alphaWeight ? alphaWeight + dataUri * restoreComment + pageNumber * zoomIndex + 255 >> 8 : internalVector / (255 - ((dataUri * 256) / toggleType)) + ((dataUri * restoreComment + pageNumber * zoomIndex + 255) >> 8));
              totalPages = (byte)((blueWeight + resultSvb) >= alphaWeight ? alphaWeight + newTab * restoreComment + totalPages * zoomIndex + 255 >> 8 : resultSvb / (255 - ((newTab * 256) / toggleType)) + ((newTab * restoreComment + totalPages * zoomIndex + 255) >> 8));
              buttonText = (byte)(toggleType + buttonText - ((toggleType * buttonText + 255) >> 8));

              // Written back in the order it was read, alpha last.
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
    /// Four-byte-per-pixel destination with one packed int source colour, alpha in bits 24-31,
    /// shared by all pixels. The colour is re-read each iteration for the same reason as the int
    /// overload.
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
              toggleType = (byte)((toggleType * timerCollection[generatorCount + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              buttonIcon = valuesDisposed[activeTimer + (i * 4) + 0];
              pageNumber = valuesDisposed[activeTimer + (i * 4) + 1];
              totalPages = valuesDisposed[activeTimer + (i * 4) + 2];
              buttonText = valuesDisposed[activeTimer + (i * 4) + 3];

              byte invDa = (byte)(255 - buttonText);
              byte invSa = (byte)(255 - toggleType);

              int resultPng = buttonIcon * toggleType;
              int internalVector = pageNumber * toggleType;
              int resultSvb = totalPages * toggleType;

              int verticalAlign = offAlignment * buttonText;
              int greenWeight = dataUri * buttonText;
              int blueWeight = newTab * buttonText;
              int alphaWeight = toggleType * buttonText;
              buttonIcon = (byte)((verticalAlign + resultPng) >= alphaWeight ? alphaWeight + offAlignment * invDa + buttonIcon * invSa + 255 >> 8 : resultPng / (255 - ((offAlignment * 256) / toggleType)) + ((offAlignment * invDa + buttonIcon * invSa + 255) >> 8));
              pageNumber = (byte)((greenWeight + internalVector) >= alphaWeight ? alphaWeight + dataUri * invDa + pageNumber * invSa + 255 >> 8 : internalVector / (255 - ((dataUri * 256) / toggleType)) + ((dataUri * invDa + pageNumber * invSa + 255) >> 8));
              totalPages = (byte)((blueWeight + resultSvb) >= alphaWeight ? alphaWeight + newTab * invDa + totalPages * invSa + 255 >> 8 : resultSvb / (255 - ((newTab * 256) / toggleType)) + ((newTab * invDa + totalPages * invSa + 255) >> 8));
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
    /// Blends a four-byte-per-pixel source into a three-byte-per-pixel destination that has no
    /// alpha channel and is treated as fully opaque.
    /// </summary>
    internal override void AttachStub(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      // A fixed destination alpha of 255 makes invDa 0 and alphaWeight equal Sa*255. The
      // Cs*(255-Da) term drops out, and the dodge test becomes Cs*255 + Cd*Sa >= Sa*255.
      byte opacity = 255;
      unchecked
      {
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
            offAlignment = previousReason[timerCollection + (i * 4) + 0];
            dataUri = previousReason[timerCollection + (i * 4) + 1];
            newTab = previousReason[timerCollection + (i * 4) + 2];
            toggleType = previousReason[timerCollection + (i * 4) + 3];

            if (generatorCount[rootData + i] < 255)
            {
              toggleType = (byte)((toggleType * generatorCount[rootData + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              // Destination stride is 3 while source stride stays 4: pixel i reads the destination
              // at activeTimer + 3i and the source at timerCollection + 4i.
              buttonIcon = valuesDisposed[activeTimer + (i * 3) + 0];
              pageNumber = valuesDisposed[activeTimer + (i * 3) + 1];
              totalPages = valuesDisposed[activeTimer + (i * 3) + 2];

              byte invDa = (byte)(255 - opacity);
              byte invSa = (byte)(255 - toggleType);

              int resultPng = buttonIcon * toggleType;
              int internalVector = pageNumber * toggleType;
              int resultSvb = totalPages * toggleType;

              int verticalAlign = offAlignment * opacity;
              int greenWeight = dataUri * opacity;
              int blueWeight = newTab * opacity;
              int alphaWeight = toggleType * opacity;
              // Example of the saturating branch with Da 255: Sa 128, Cs 120, Cd 100 give 30600 +
              // 12800 >= 32640, so the result is (32640 + 100*127 + 255) >> 8 = 178.
              buttonIcon = (byte)((verticalAlign + resultPng) >= alphaWeight ? alphaWeight + offAlignment * invDa + buttonIcon * invSa + 255 >> 8 : resultPng / (255 - ((offAlignment * 256) / toggleType)) + ((offAlignment * invDa + buttonIcon * invSa + 255) >> 8));
              pageNumber = (byte)((greenWeight + internalVector) >= alphaWeight ? alphaWeight + dataUri * invDa + pageNumber * invSa + 255 >> 8 : internalVector / (255 - ((dataUri * 256) / toggleType)) + ((dataUri * invDa + pageNumber * invSa + 255) >> 8));
              totalPages = (byte)((blueWeight + resultSvb) >= alphaWeight ? alphaWeight + newTab * invDa + totalPages * invSa + 255 >> 8 : resultSvb / (255 - ((newTab * 256) / toggleType)) + ((newTab * invDa + totalPages * invSa + 255) >> 8));

              // No alpha byte is written, because the destination stores only three channels.
              valuesDisposed[activeTimer + (i * 3) + 0] = buttonIcon;
              valuesDisposed[activeTimer + (i * 3) + 1] = pageNumber;
              valuesDisposed[activeTimer + (i * 3) + 2] = totalPages;
            }
          }
        }
      }
    }

    /// <summary>
    /// Three-byte opaque destination with one packed source colour, applied under the per-pixel
    /// mask starting at generatorCount.
    /// </summary>
    internal override void AttachStub(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      byte opacity = 255;
      unchecked
      {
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
              toggleType = (byte)((toggleType * timerCollection[generatorCount + i] + 255) >> 8);
            }

            if (toggleType != 0)
            {
              // Destination stride is 3 bytes per pixel; the source colour is the same for every
              // pixel.
              buttonIcon = valuesDisposed[activeTimer + (i * 3) + 0];
              pageNumber = valuesDisposed[activeTimer + (i * 3) + 1];
              totalPages = valuesDisposed[activeTimer + (i * 3) + 2];

              byte invDa = (byte)(255 - opacity);
              byte invSa = (byte)(255 - toggleType);

              int resultPng = buttonIcon * toggleType;
              int internalVector = pageNumber * toggleType;
              int resultSvb = totalPages * toggleType;

              int verticalAlign = offAlignment * opacity;
              int greenWeight = dataUri * opacity;
              int blueWeight = newTab * opacity;
              int alphaWeight = toggleType * opacity;
              buttonIcon = (byte)((verticalAlign + resultPng) >= alphaWeight ? alphaWeight + offAlignment * invDa + buttonIcon * invSa + 255 >> 8 : resultPng / (255 - ((offAlignment * 256) / toggleType)) + ((offAlignment * invDa + buttonIcon * invSa + 255) >> 8));
              pageNumber = (byte)((greenWeight + internalVector) >= alphaWeight ? alphaWeight + dataUri * invDa + pageNumber * invSa + 255 >> 8 : internalVector / (255 - ((dataUri * 256) / toggleType)) + ((dataUri * invDa + pageNumber * invSa + 255) >> 8));
              totalPages = (byte)((blueWeight + resultSvb) >= alphaWeight ? alphaWeight + newTab * invDa + totalPages * invSa + 255 >> 8 : resultSvb / (255 - ((newTab * 256) / toggleType)) + ((newTab * invDa + totalPages * invSa + 255) >> 8));

              valuesDisposed[activeTimer + (i * 3) + 0] = buttonIcon;
              valuesDisposed[activeTimer + (i * 3) + 1] = pageNumber;
              valuesDisposed[activeTimer + (i * 3) + 2] = totalPages;
            }
          }
        }
      }
    }

    /// <summary>
    /// Single-channel form: the destination has one byte per pixel and counts as opaque. The source
    /// has two bytes per pixel, the value at offset 0 and its alpha at offset 1.
    /// </summary>
    internal override void DetachMethod(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      byte opacity = 255;
      unchecked
      {
        byte toggleType;
        byte offAlignment;
        byte dataUri;

        for (int i = 0; i < currentContainer; i++)
        {
          if (generatorCount[rootData + i] != 0)
          {
            dataUri = previousReason[timerCollection + (i * 2) + 0];
            offAlignment = previousReason[timerCollection + (i * 2) + 1];

            if (generatorCount[rootData + i] < 255)
            {
              // Only the source alpha is scaled by the mask; the value byte is used unchanged.
              offAlignment = (byte)((offAlignment * generatorCount[rootData + i] + 255) >> 8);
            }

            if (offAlignment != 0)
            {
              toggleType = valuesDisposed[activeTimer + i];

              byte invDa = (byte)(255 - opacity);
              byte invSa = (byte)(255 - offAlignment);


              int resultPng = toggleType * offAlignment;
              int internalVector = dataUri * opacity;
              int resultSvb = offAlignment * opacity;

              // One-channel colour dodge with Da fixed at 255. Example: Sa 255, Cs 100, Cd 50
              // gives 12750 + 25500 = 38250 < 65025, so the else branch yields 12750 / (255 - 100)
              // = 82 plus a pass-through term of 0.
              toggleType = (byte)((internalVector + resultPng) >= resultSvb ? resultSvb + dataUri * invDa + toggleType * invSa + 255 >> 8 : resultPng / (255 - ((dataUri * 256) / offAlignment)) + ((dataUri * invDa + toggleType * invSa + 255) >> 8));

              valuesDisposed[activeTimer + i] = toggleType;
            }
          }

        }

      }
    }

    /// <summary>
    /// Single-channel destination with one packed source: alpha comes from bits 8-15 and the value
    /// from bits 0-7, and the higher bits are not read.
    /// </summary>
    internal override void DetachMethod(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      byte opacity = 255;
      unchecked
      {
        byte da;
        byte offAlignment;
        byte dataUri;

        for (int i = 0; i < currentContainer; i++)
        {
          if (timerCollection[generatorCount + i] != 0)
          {
            offAlignment = (byte)((previousReason >> 8) & 0xff);
            dataUri = (byte)((previousReason >> 0) & 0xff);

            if (timerCollection[generatorCount + i] < 255)
            {
                offAlignment = (byte)((offAlignment * timerCollection[generatorCount + i] + 255) >> 8);
            }

            if (offAlignment != 0)
            {
              da = valuesDisposed[activeTimer + i];

              // With opacity fixed at 255, invDa is 0, so the source value contributes no
              // pass-through term.
              byte invDa = (byte)(255 - opacity);
              byte invSa = (byte)(255 - offAlignment);

              int resultPng = da * offAlignment;
              int internalVector = dataUri * opacity;
              int resultSvb = offAlignment * opacity;
              // Same dodge test and branches as the per-pixel single-channel overload, with da
              // holding the destination value.
              da = (byte)((internalVector + resultPng) >= resultSvb ? resultSvb + dataUri * invDa + da * invSa + 255 >> 8 : resultPng / (255 - ((dataUri * 256) / offAlignment)) + ((dataUri * invDa + da * invSa + 255) >> 8));

              valuesDisposed[activeTimer + i] = da;
            }
          }
        }
      }
    }
  }
}
