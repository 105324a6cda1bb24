/*
 * Blends source pixels into a destination span with the premultiplied exclusion formula Sc*Da +
 * Dc*Sa - 2*Sc*Dc + Sc*(255-Da) + Dc*(255-Sa), and computes alpha as Sa + Da - Sa*Da/255. As in
 * the hard-light blender, each overload walks manager pixels from the given offsets and skips zero
 * coverage. It scales source alpha and color by any coverage below 255 and skips sources whose
 * scaled alpha is 0. Four overloads combine a per-pixel source or one packed ARGB color with
 * packed ARGB int targets or four-byte R, G, B, A targets.
 */
namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// The overrides declare no fields. Each call reads its arguments and rewrites only the target
  /// slots it visits.
  /// </summary>
  internal class PageProvider : NodeDesigner
  {
    public PageProvider() : base()
    {
    }
    /// <summary>
    /// Pixel i reads packed ARGB source idToken[userDataToken + i], coverage lastReason[captionMap
    /// + i] and target activeCategory[nextLine + i].
    /// </summary>
    internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
    {
      {
        for (int i = 0; i < manager; i++)
        {
          if (lastReason[captionMap + i] == 0)
            continue;
          // The mask after each shift keeps one byte, so ints that are negative because alpha is
          // 128 or more still unpack correctly.
          var aColor = (byte)((idToken[userDataToken + i] >> 24) & 0xff);

          var rcSrc = (byte)((idToken[userDataToken + i] >> 16) & 0xff);
          var gcSrc = (byte)((idToken[userDataToken + i] >> 8) & 0xff);
          var bcSrc = (byte)((idToken[userDataToken + i]) & 0xff);

          if (lastReason[captionMap + i] < 255)
          {
            // premultiply source color, do not divide by 255, it is slow. More correct is to divide by 255
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            // Alpha is scaled after the color channels here, but each line reads only its own
            // unscaled value, so the order does not change the result.
            aColor = (byte)((((uint)(aColor)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
          }
          // Only a zero source alpha gives 0 here, since the +255 rounding keeps any nonzero
          // product at 1 or more.
          if (aColor == 0x0)
            continue;

          var aTarget = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
          var rTarget = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
          var gTarget = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
          var bTarget = (byte)((activeCategory[nextLine + i]) & 0xff);

          // aSourceInv is 255 minus the target alpha, and aColorInv is 255 minus the source alpha.
          var aSourceInv = (byte)(255 - aTarget);
          var aColorInv = (byte)(255 - aColor);

          // The value is computed in 255*255 units with one rounding 255, then shifted by 8. For
          // an opaque source and target, Sc=255, Dc=0 gives (65025 + 255) >> 8 = 255, and Sc=255,
          // Dc=255 gives (65025 + 65025 + 255 - 130050) >> 8 = 0. The uint sum stays non-negative
          // when Sc <= Sa and Dc <= Da, because Sc*Da + Dc*Sa is then at least 2*Sc*Dc.
          rTarget = (byte)(((((uint)(rcSrc)) * ((uint)(aTarget))) + ((uint)(rTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) >> 8);
          gTarget = (byte)(((((uint)(gcSrc)) * ((uint)(aTarget))) + ((uint)(gTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) >> 8);
          bTarget = (byte)(((((uint)(bcSrc)) * ((uint)(aTarget))) + ((uint)(bTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) >> 8);
          // With rounding, an opaque source (Sa=255) gives 255 for any target alpha.
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          // Packs as ARGB; an alpha of 128 or more sets the sign bit.
          activeCategory[nextLine + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + bTarget;
        }
      }
    }
    /// <summary>
    /// The single packed ARGB color is used for every pixel, with coverage from
    /// userDataToken[lastReason + i]. It is unpacked again each pass because scaling overwrites the
    /// locals.
    /// </summary>
    internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
    {
      {
        for (int i = 0; i < manager; i++)
        {
          if (userDataToken[lastReason + i] == 0)
            continue;
          var aColor = (byte)((idToken >> 24) & 0xff);

          var rcSrc = (byte)((idToken >> 16) & 0xff);
          var gcSrc = (byte)((idToken >> 8) & 0xff);
          var bcSrc = (byte)((idToken) & 0xff);

          if (userDataToken[lastReason + i] < 255)
          {
            // premultiply source color, do not divide by 255, it is slow. More correct is to divide by 255
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            aColor = (byte)((((uint)(aColor)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
          }
          if (aColor == 0x0)
            continue;

          var aTarget = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
          var rTarget = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
          var gTarget = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
          var bTarget = (byte)((activeCategory[nextLine + i]) & 0xff);

          var aSourceInv = (byte)(255 - aTarget);
          var aColorInv = (byte)(255 - aColor);

          rTarget = (byte)(((((uint)(rcSrc)) * ((uint)(aTarget))) + ((uint)(rTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) >> 8);
          gTarget = (byte)(((((uint)(gcSrc)) * ((uint)(aTarget))) + ((uint)(gTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) >> 8);
          bTarget = (byte)(((((uint)(bcSrc)) * ((uint)(aTarget))) + ((uint)(bTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) >> 8);
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          activeCategory[nextLine + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + bTarget;
        }
      }
    }
    /// <summary>
    /// Source and target are both four bytes per pixel in R, G, B, A order, with pixel i at offset
    /// + 4*i; coverage advances one byte per pixel.
    /// </summary>
    internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
    {
      {
        for (int i = 0; i < manager; i++)
        {
          if (lastReason[captionMap + i] == 0)
            continue;
          byte gcSrc = idToken[userDataToken + 4 * i + 1];
          byte aColor = idToken[userDataToken + 4 * i + 3];
          byte rcSrc = idToken[userDataToken + 4 * i];
          byte bcSrc = idToken[userDataToken + 4 * i + 2];

          if (lastReason[captionMap + i] < 255)
          {
            // premultiply source color, do not divide by 255, it is slow. More correct is to divide by 255
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            aColor = (byte)((((uint)(aColor)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
          }


          if (aColor == 0x0)
            continue;

          byte rTarget = activeCategory[nextLine + 4 * i];
          byte gTarget = activeCategory[nextLine + 4 * i + 1];
          byte bTarget = activeCategory[nextLine + 4 * i + 2];
          byte aTarget = activeCategory[nextLine + 4 * i + 3];


          byte aSourceInv = (byte)(255 - aTarget);
          byte aColorInv = (byte)(255 - aColor);

          // Results go to new locals, so rTarget, gTarget and bTarget keep the values read. The
          // alpha line below uses only aColor and aTarget.
          byte rTar = (byte)(((((uint)(rcSrc)) * ((uint)(aTarget))) + ((uint)(rTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) >> 8);
          byte gTar = (byte)(((((uint)(gcSrc)) * ((uint)(aTarget))) + ((uint)(gTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) >> 8);
          byte bTar = (byte)(((((uint)(bcSrc)) * ((uint)(aTarget))) + ((uint)(bTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) >> 8);


          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          // Stored in the order read, red at +0 through alpha at +3.
          activeCategory[nextLine + 4 * i] = rTar;
          activeCategory[nextLine + 4 * i + 1] = gTar;
          activeCategory[nextLine + 4 * i + 2] = bTar;
          activeCategory[nextLine + 4 * i + 3] = aTarget;


        }
      }
    }
    /// <summary>
    /// The single packed ARGB color is split by shifts, and the result is stored in the target's R,
    /// G, B, A byte order.
    /// </summary>
    internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
    {
      {
        for (int i = 0; i < manager; i++)
        {
          if (userDataToken[lastReason + i] == 0)
            continue;
          var aColor = (byte)((idToken >> 24) & 0xff);

          var rcSrc = (byte)((idToken >> 16) & 0xff);
          var gcSrc = (byte)((idToken >> 8) & 0xff);
          var bcSrc = (byte)((idToken) & 0xff);

          if (userDataToken[lastReason + i] < 255)
          {
            // premultiply source color, do not divide by 255, it is slow. More correct is to divide by 255
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            aColor = (byte)((((uint)(aColor)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
          }

          if (aColor == 0x0)
            continue;

          // Target alpha is read from +3 and red from +0.
          var aTarget = (byte)((activeCategory[nextLine + 4 * i + 3]));
          var rTarget = (byte)((activeCategory[nextLine + 4 * i]));
          var gTarget = (byte)((activeCategory[nextLine + 4 * i + 1]));
          var bTarget = (byte)((activeCategory[nextLine + 4 * i + 2]));

          var aSourceInv = (byte)(255 - aTarget);
          var aColorInv = (byte)(255 - aColor);

          rTarget = (byte)(((((uint)(rcSrc)) * ((uint)(aTarget))) + ((uint)(rTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) >> 8);
          gTarget = (byte)(((((uint)(gcSrc)) * ((uint)(aTarget))) + ((uint)(gTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) >> 8);
          bTarget = (byte)(((((uint)(bcSrc)) * ((uint)(aTarget))) + ((uint)(bTarget)) * ((uint)(aColor)) + 255 - 2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) >> 8);
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          activeCategory[nextLine + 4 * i] = rTarget;
          activeCategory[nextLine + 4 * i + 1] = gTarget;
          activeCategory[nextLine + 4 * i + 2] = bTarget;
          activeCategory[nextLine + 4 * i + 3] = aTarget;


        }
      }
    }
  }
}
