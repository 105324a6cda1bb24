/*
 * Blends source pixels into a destination span with the premultiplied hard-light formula, one
 * pixel per loop pass, weighted by a coverage byte per pixel. Where twice a source channel is
 * below source alpha, that channel is multiplied with the target; otherwise it is screened. Each
 * overload takes a target array and start offset, a pixel count, either a source array with its
 * offset or one packed color, and a coverage array with its offset. Zero coverage skips a pixel.
 * Coverage below 255 scales the source first, and a source whose scaled alpha is 0 leaves the
 * target untouched. The overloads differ only in pixel layout: packed ARGB ints, four bytes R, G,
 * B, A, three bytes R, G, B over an opaque target, or one byte per pixel.
 */
namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// The overrides declare no fields. Each call reads its arguments and rewrites, in place, only
  /// the target slots it visits.
  /// </summary>
  internal class GroupLayout : NodeDesigner
  {
    public GroupLayout() : base()
    {
    }
    /// <summary>
    /// Pixel i reads source idToken[userDataToken + i], coverage lastReason[captionMap + i] and
    /// target activeCategory[nextLine + i], for i from 0 to manager - 1. A manager of 0 or less
    /// writes nothing. Any index past an array's end throws IndexOutOfRangeException from the array
    /// access, possibly after earlier pixels were already written.
    /// </summary>
    internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
    {
      {
        for (int i = 0; i < manager; i++)
        {
          // Zero coverage leaves the target pixel unchanged without reading it.
          if (lastReason[captionMap + i] == 0)
            continue;
          // The source is packed as ARGB, with alpha in bits 24-31 followed by red, green and
          // blue. The & 0xff after each shift also strips the sign bits that an alpha of 128 or
          // more brings.
          var aColor = (byte)((idToken[userDataToken + i] >> 24) & 0xff);

          var rcSrc = (byte)((idToken[userDataToken + i] >> 16) & 0xff);
          var gcSrc = (byte)((idToken[userDataToken + i] >> 8) & 0xff);
          var bcSrc = (byte)((idToken[userDataToken + i]) & 0xff);

          // Alpha and the color channels are scaled by coverage here. The color channels are used
          // as premultiplied values compared against the scaled alpha.
          if (lastReason[captionMap + i] < 255)
          {
            // Adding 255 before the shift rounds up. Channel 255 at coverage 254 gives 65025 >> 8
            // = 254, and at coverage 128 it gives (32640 + 255) >> 8 = 128.
            aColor = (byte)((((uint)(aColor)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
          }
          // Scaled alpha is 0 only when the source alpha itself is 0, because the +255 rounding
          // keeps any nonzero product at 1 or more.
          if (aColor == 0x0)
            continue;

          // The target is unpacked the same way as the source, and its channels enter the formula
          // as values premultiplied by its alpha.
          var aTarget = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
          var rTarget = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
          var gTarget = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
          var bTarget = (byte)((activeCategory[nextLine + i]) & 0xff);

          // aSourceInv holds 255 minus the target alpha and aColorInv holds 255 minus the source
          // alpha. They weight the part of each pixel the other one does not cover.
          var aSourceInv = (byte)(255 - aTarget);
          var aColorInv = (byte)(255 - aColor);

          // Sa*Da is computed once and shared by the screen branch of all three channels.
          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          // Each channel is computed in 255*255 units, then shifted by 8. If 2*Sc < Sa the value
          // is 2*Sc*Dc + Sc*(255-Da) + Dc*(255-Sa); otherwise it is Sa*Da - 2*(Da-Dc)*(Sa-Sc) +
          // Sc*(255-Da) + Dc*(255-Sa) + 255. For an opaque source and target, Sc=100, Dc=200 gives
          // 40000 >> 8 = 156, and Sc=200, Dc=100 gives (65025 - 17050 + 255) >> 8 = 188. The
          // differences are taken in uint, so inputs need Dc <= Da and Sc <= Sa.
          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          gTarget = (byte)(((2 * ((uint)(gcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(gTarget))) * (((uint)(aColor)) - ((uint)(gcSrc))) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          bTarget = (byte)(((2 * ((uint)(bcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(bTarget))) * (((uint)(aColor)) - ((uint)(bcSrc))) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          // Result alpha is Sa + Da - Sa*Da/255 with the rounded shift. For example, Sa=128 and
          // Da=128 give 256 - (16639 >> 8) = 256 - 64 = 192.
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          // Repacks as ARGB. Alpha shifted by 24 reaches the sign bit, so an alpha of 128 or more
          // stores a negative int, which the masks in the unpacking undo.
          activeCategory[nextLine + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + bTarget;
        }
      }
    }
    /// <summary>
    /// Solid ARGB color over packed ARGB int targets. Coverage scales the color's alpha and
    /// channels.
    /// </summary>
    internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
    {
      {
        // These are the same steps as the per-pixel overload, but with the single color idToken;
        // only the coverage userDataToken[lastReason + i] changes along the span.
        for (int i = 0; i < manager; i++)
        {
          if (userDataToken[lastReason + i] == 0)
            continue;
          // The color is unpacked again on every pass because coverage scaling overwrites these
          // locals.
          var aColor = (byte)((idToken >> 24) & 0xff);

          var rcSrc = (byte)((idToken >> 16) & 0xff);
          var gcSrc = (byte)((idToken >> 8) & 0xff);
          var bcSrc = (byte)((idToken) & 0xff);

          if (userDataToken[lastReason + i] < 255)
          {
            aColor = (byte)((((uint)(aColor)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
          }
          if (aColor == 0x0)
            continue;

          var aTarget = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
          var rTarget = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
          var gTarget = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
          var bTarget = (byte)((activeCategory[nextLine + i]) & 0xff);

          var aSourceInv = (byte)(255 - aTarget);
          var aColorInv = (byte)(255 - aColor);

          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          gTarget = (byte)(((2 * ((uint)(gcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(gTarget))) * (((uint)(aColor)) - ((uint)(gcSrc))) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          bTarget = (byte)(((2 * ((uint)(bcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(bTarget))) * (((uint)(aColor)) - ((uint)(bcSrc))) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          activeCategory[nextLine + i] = (aTarget << 24) + (rTarget << 16) + (gTarget << 8) + bTarget;
        }
      }
    }
    /// <summary>
    /// Each pixel is four bytes in R, G, B, A order, so pixel i starts at offset + 4*i in both
    /// source and target, while coverage still advances one byte per pixel. Offsets are byte
    /// indices.
    /// </summary>
    internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
    {
      {
        for (int i = 0; i < manager; i++)
        {
          if (lastReason[captionMap + i] == 0)
            continue;
          // Channels are read out of order, but each index maps to a fixed channel: +0 red, +1
          // green, +2 blue, +3 alpha.
          byte gcSrc = idToken[userDataToken + 4 * i + 1];
          byte aColor = idToken[userDataToken + 4 * i + 3];
          byte rcSrc = idToken[userDataToken + 4 * i];
          byte bcSrc = idToken[userDataToken + 4 * i + 2];

          if (lastReason[captionMap + i] < 255)
          {
            aColor = (byte)((((uint)(aColor)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
          }


          if (aColor == 0x0)
            continue;

          byte rTarget = activeCategory[nextLine + 4 * i];
          byte gTarget = activeCategory[nextLine + 4 * i + 1];
          byte bTarget = activeCategory[nextLine + 4 * i + 2];
          byte aTarget = activeCategory[nextLine + 4 * i + 3];


          // The premultiplied math matches the packed-int overloads; only unpacking and write-back
          // differ.
          byte aSourceInv = (byte)(255 - aTarget);
          byte aColorInv = (byte)(255 - aColor);
          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          gTarget = (byte)(((2 * ((uint)(gcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(gTarget))) * (((uint)(aColor)) - ((uint)(gcSrc))) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          bTarget = (byte)(((2 * ((uint)(bcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(bTarget))) * (((uint)(aColor)) - ((uint)(bcSrc))) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          // The result is stored in the same R, G, B, A byte order it was read in.
          activeCategory[nextLine + 4 * i] = rTarget;
          activeCategory[nextLine + 4 * i + 1] = gTarget;
          activeCategory[nextLine + 4 * i + 2] = bTarget;
          activeCategory[nextLine + 4 * i + 3] = aTarget;
        }
      }
    }
    /// <summary>
    /// The single color arrives as a packed ARGB int and is split by shifts, while the four-byte
    /// target is read and written in R, G, B, A byte order.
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
            aColor = (byte)((((uint)(aColor)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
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
          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          gTarget = (byte)(((2 * ((uint)(gcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(gTarget))) * (((uint)(aColor)) - ((uint)(gcSrc))) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          bTarget = (byte)(((2 * ((uint)(bcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(bTarget))) * (((uint)(aColor)) - ((uint)(bcSrc))) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          aTarget = (byte)(aColor + aTarget - (((uint)(aColor)) * ((uint)(aTarget)) + 255 >> 8));

          activeCategory[nextLine + 4 * i] = rTarget;
          activeCategory[nextLine + 4 * i + 1] = gTarget;
          activeCategory[nextLine + 4 * i + 2] = bTarget;
          activeCategory[nextLine + 4 * i + 3] = aTarget;
        }
      }
    }
    /// <summary>
    /// The target has three bytes R, G, B per pixel at nextLine + 3*i and no alpha. The source
    /// keeps four bytes R, G, B, A per pixel at userDataToken + 4*i.
    /// </summary>
    internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
    {
      // The target is treated as opaque. With Da fixed at 255, aSourceInv is 0, so the Sc*(255-Da)
      // term drops and aColorMulATarget becomes Sa*255.
      byte aTarget = 255;
      {
        for (int i = 0; i < manager; i++)
        {
          if (lastReason[captionMap + i] == 0)
            continue;

          byte gcSrc = idToken[userDataToken + 4 * i + 1];
          byte rcSrc = idToken[userDataToken + 4 * i];
          byte bcSrc = idToken[userDataToken + 4 * i + 2];
          byte aColor = idToken[userDataToken + 4 * i + 3];

          if (lastReason[captionMap + i] < 255)
          {
            aColor = (byte)((((uint)(aColor)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
          }
          if (aColor == 0x0)
            continue;

          byte rTarget = activeCategory[nextLine + 3 * i];
          byte gTarget = activeCategory[nextLine + 3 * i + 1];
          byte bTarget = activeCategory[nextLine + 3 * i + 2];

          byte aSourceInv = (byte)(255 - aTarget);
          byte aColorInv = (byte)(255 - aColor);
          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          // With an opaque target, Sa=128 and Sc=40 take the first branch because 80 < 128. For
          // Dc=200 that is 2*40*200 + 200*127 = 41400, and 41400 >> 8 = 161.
          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          gTarget = (byte)(((2 * ((uint)(gcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(gTarget))) * (((uint)(aColor)) - ((uint)(gcSrc))) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          bTarget = (byte)(((2 * ((uint)(bcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(bTarget))) * (((uint)(aColor)) - ((uint)(bcSrc))) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv)) + 255)) >> 8);

          // Only color is written back. The alpha formula of the four-channel overloads would give
          // 255 here anyway; for Sa=128 it is 128 + 255 - (32895 >> 8) = 255.
          activeCategory[nextLine + 3 * i] = rTarget;
          activeCategory[nextLine + 3 * i + 1] = gTarget;
          activeCategory[nextLine + 3 * i + 2] = bTarget;
        }
      }
    }
    /// <summary>
    /// The single packed ARGB color, alpha in bits 24-31, is blended over three-byte R, G, B opaque
    /// targets, with pixel i at nextLine + 3*i.
    /// </summary>
    internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
    {
      byte aTarget = 255;
      {
        for (int i = 0; i < manager; i++)
        {
          if (userDataToken[lastReason + i] == 0)
            continue;

          var rcSrc = (byte)((idToken >> 16) & 0xff);
          var gcSrc = (byte)((idToken >> 8) & 0xff);
          var bcSrc = (byte)((idToken) & 0xff);
          var aColor = (byte)((idToken >> 24) & 0xff);

          if (userDataToken[lastReason + i] < 255)
          {
            aColor = (byte)((((uint)(aColor)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            gcSrc = (byte)((((uint)(gcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            bcSrc = (byte)((((uint)(bcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
          }
          if (aColor == 0x0)
            continue;

          var rTarget = activeCategory[nextLine + 3 * i];
          var gTarget = activeCategory[nextLine + 3 * i + 1];
          var bTarget = activeCategory[nextLine + 3 * i + 2];

          byte aSourceInv = (byte)(255 - aTarget);
          byte aColorInv = (byte)(255 - aColor);
          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          gTarget = (byte)(((2 * ((uint)(gcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(gcSrc)) * ((uint)(gTarget)) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(gTarget))) * (((uint)(aColor)) - ((uint)(gcSrc))) + ((uint)(gcSrc)) * ((uint)(aSourceInv)) + ((uint)(gTarget)) * ((uint)(aColorInv)) + 255)) >> 8);
          bTarget = (byte)(((2 * ((uint)(bcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(bcSrc)) * ((uint)(bTarget)) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(bTarget))) * (((uint)(aColor)) - ((uint)(bcSrc))) + ((uint)(bcSrc)) * ((uint)(aSourceInv)) + ((uint)(bTarget)) * ((uint)(aColorInv)) + 255)) >> 8);

          activeCategory[nextLine + 3 * i] = rTarget;
          activeCategory[nextLine + 3 * i + 1] = gTarget;
          activeCategory[nextLine + 3 * i + 2] = bTarget;
        }
      }
    }
    /// <summary>
    /// The target has one byte per pixel and is blended as if opaque. The source has two bytes per
    /// pixel at userDataToken + 2*i: the value at +0 and its alpha at +1. Only that single channel
    /// goes through the hard-light formula.
    /// </summary>
    internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
    {
      byte aTarget = 255;
      {
        for (int i = 0; i < manager; i++)
        {
          if (lastReason[captionMap + i] == 0)
            continue;
          byte rcSrc = idToken[userDataToken + 2 * i];
          byte aColor = idToken[userDataToken + 2 * i + 1];

          if (lastReason[captionMap + i] < 255)
          {
            aColor = (byte)((((uint)(aColor)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(lastReason[captionMap + i])) + 255) >> 8);
          }
          if (aColor == 0x0)
            continue;

          byte rTarget = activeCategory[nextLine + i];

          byte aSourceInv = (byte)(255 - aTarget);
          byte aColorInv = (byte)(255 - aColor);
          uint aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          // With Da = 255, the case 2*Sc < Sa reduces to 2*Sc*Dc + Dc*(255-Sa). Otherwise it
          // reduces to Sa*255 - 2*(255-Dc)*(Sa-Sc) + Dc*(255-Sa) + 255.
          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);

          activeCategory[nextLine + i] = rTarget;
        }
      }
    }
    /// <summary>
    /// The low byte of idToken is the value and bits 8-15 are its alpha; bits 16-31 are never read.
    /// </summary>
    internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
    {
      byte aTarget = 255;
      {
        for (var i = 0; i < manager; i++)
        {
          if (userDataToken[lastReason + i] == 0)
            continue;
          var rcSrc = (byte)((idToken) & 0xff);
          var aColor = (byte)((idToken >> 8) & 0xff);

          if (userDataToken[lastReason + i] < 255)
          {
            aColor = (byte)((((uint)(aColor)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
            rcSrc = (byte)((((uint)(rcSrc)) * ((uint)(userDataToken[lastReason + i])) + 255) >> 8);
          }
          if (aColor == 0x0)
            continue;

          var rTarget = activeCategory[nextLine + i];

          var aSourceInv = (byte)(255 - aTarget);
          var aColorInv = (byte)(255 - aColor);
          var aColorMulATarget = ((uint)(aColor)) * ((uint)(aTarget));

          rTarget = (byte)(((2 * ((uint)(rcSrc)) < ((uint)(aColor))) ? (2 * ((uint)(rcSrc)) * ((uint)(rTarget)) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv))) : (aColorMulATarget - 2 * (((uint)(aTarget)) - ((uint)(rTarget))) * (((uint)(aColor)) - ((uint)(rcSrc))) + ((uint)(rcSrc)) * ((uint)(aSourceInv)) + ((uint)(rTarget)) * ((uint)(aColorInv)) + 255)) >> 8);

          activeCategory[nextLine + i] = rTarget;
        }
      }
    }
  }
}
