/*
 * Blends a source over a run of destination pixels with a three-branch, per-channel formula,
 * weighted by a byte mask that holds one entry per pixel. There are five overloads. Two write
 * packed ints, taking either a packed source array or one solid colour. Two write RGBA bytes,
 * taking either a byte source or a solid colour. One writes only RGB bytes and holds destination
 * alpha fixed. Each overload walks count pixels and skips any pixel that fails a mask gate or a
 * weighted-alpha gate. For the others it turns destination channels into doubles, blends each
 * channel, converts back to bytes and overwrites dst in place. Every shift, mask, stride, divisor
 * and threshold comes from PaneManagerContextEditor.SaveLine or AttachDrive, and no state is kept
 * between calls.
 */
using System;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Has no fields, so one instance can serve any number of calls. Each override works only on its
  /// arguments and writes results into dst alone; src, color and mask are only read.
  /// </summary>
  internal class SoftLightBlendCompositor : BlendCompositor
  {
    /// <summary>
    /// Nothing needs initialising, because the overloads keep no state between calls and take
    /// everything through their parameters.
    /// </summary>
    public SoftLightBlendCompositor()
    {
    }

    /// <summary>
    /// Variant with a packed-int destination and a packed-int source. Destination starts at
    /// dstOffset, source at srcOffset, mask at maskOffset. count pixels are
    /// processed, and each one is read and written at the same relative index in all three arrays.
    /// </summary>
    internal override void BlendRgba(
      int[] dst,
      int dstOffset,
      int count,
      int[] src,
      int srcOffset,
      byte[] mask,
      int maskOffset)
    {
      // The loop is bounded by count, so a count of zero or less writes nothing. Start and step
      // come from SaveLine. The same index addresses src, dst and mask, so each array must reach
      // its offset plus the last index visited.
      for (int index = PaneManagerContextEditor.SaveLine(69662); index < count; index += PaneManagerContextEditor.SaveLine(70254))
      {
        // First gate: if the mask byte is not above the value SaveLine returns, the pixel is left
        // as it is and dst is not even read.
        if ((uint) mask[maskOffset + index] > (uint) PaneManagerContextEditor.SaveLine(69666))
        {
          // Alpha, red, green and blue are unpacked from one source int by shifting and masking.
          // The cast to uint makes the right shift logical, so a set top bit does not drag sign
          // bits into the extracted field.
          byte sourceAlpha = (byte) ((uint) src[srcOffset + index] >> PaneManagerContextEditor.SaveLine(69670) & (uint) PaneManagerContextEditor.SaveLine(69674));
          byte sourceRed = (byte) ((uint) src[srcOffset + index] >> PaneManagerContextEditor.SaveLine(69678) & (uint) PaneManagerContextEditor.SaveLine(69682));
          byte sourceGreen = (byte) ((uint) src[srcOffset + index] >> PaneManagerContextEditor.SaveLine(69686) & (uint) PaneManagerContextEditor.SaveLine(69690));
          // Blue is masked with no shift, so it sits in the lowest bits of the packed value.
          byte sourceBlue = (byte) ((uint) src[srcOffset + index] & (uint) PaneManagerContextEditor.SaveLine(69694));
          // Each source channel is multiplied by the mask byte and divided by an AttachDrive
          // value. These doubles, not the raw bytes, go into the blend formulas below.
          double red = (double) sourceRed * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(69698);
          double green = (double) sourceGreen * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(69706);
          double blue = (double) sourceBlue * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(69714);
          // Both the second gate and every branch formula use this mask-weighted alpha. The byte
          // sourceAlpha is handled separately and feeds only the result alpha.
          double alpha = (double) sourceAlpha * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(69722);
          // Second gate: even when the mask passes, the pixel is skipped if its weighted alpha is
          // not above this AttachDrive value. A zero sourceAlpha gives an alpha of zero here, so
          // whether such pixels are touched depends only on that value.
          if (alpha > (double) PaneManagerContextEditor.AttachDrive(69730))
          {
            // The destination is unpacked with the same shift-and-mask layout as the source. dst
            // and src must therefore share one channel order, or the formulas would pair channels
            // that do not match.
            byte destAlpha = (byte) ((uint) dst[dstOffset + index] >> PaneManagerContextEditor.SaveLine(69738) & (uint) PaneManagerContextEditor.SaveLine(69742));
            byte destRed = (byte) ((uint) dst[dstOffset + index] >> PaneManagerContextEditor.SaveLine(69746) & (uint) PaneManagerContextEditor.SaveLine(69750));
            byte destGreen = (byte) ((uint) dst[dstOffset + index] >> PaneManagerContextEditor.SaveLine(69754) & (uint) PaneManagerContextEditor.SaveLine(69758));
            byte destBlue = (byte) ((uint) dst[dstOffset + index] & (uint) PaneManagerContextEditor.SaveLine(69762));
            // Backdrop colour channels become doubles by dividing by AttachDrive values. They are
            // divided by destination alpha only later, inside the formulas, as backRed /
            // backAlpha.
            double backRed = (double) destRed / (double) PaneManagerContextEditor.AttachDrive(69766);
            double backGreen = (double) destGreen / (double) PaneManagerContextEditor.AttachDrive(69774);
            double backBlue = (double) destBlue / (double) PaneManagerContextEditor.AttachDrive(69782);
            // A zero destination alpha is replaced by the SaveLine value before scaling, because
            // backAlpha is a divisor in all three branches and also sits under the square root in
            // the third.
            double backAlpha = (double) ((int) destAlpha != 0 ? (int) destAlpha : PaneManagerContextEditor.SaveLine(69790)) / (double) PaneManagerContextEditor.AttachDrive(69794);
            // If the mask is below this SaveLine value, the byte sourceAlpha is multiplied by the
            // mask, offset and shifted down; otherwise it stays as it is. This runs after the
            // double alpha was computed, so it changes only resultAlpha.
            if ((int) mask[maskOffset + index] < PaneManagerContextEditor.SaveLine(69802))
              sourceAlpha = (byte) ((uint) ((int) sourceAlpha * (int) mask[maskOffset + index] + PaneManagerContextEditor.SaveLine(69806)) >> PaneManagerContextEditor.SaveLine(69810));
            // Each channel chooses among three formulas. The first applies when red times an
            // AttachDrive value is below alpha. Failing that, the second applies when a 0-or-1
            // flag (AttachDrive times backRed greater than backAlpha) equals a SaveLine value. The
            // third, built on Math.Sqrt(backRed / backAlpha) multiplied back by backAlpha, takes
            // the rest. The second formula also carries an extra factor made from backRed /
            // backAlpha. All three end with red times a constant minus backAlpha, plus backRed
            // times a constant minus alpha.
            if ((double) PaneManagerContextEditor.AttachDrive(69814) * red < alpha)
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(69822) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(69830) * red - alpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(69838) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(69846) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(69854) * backRed <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(69862))
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(69866) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(69874) * red - alpha) * ((double) PaneManagerContextEditor.AttachDrive(69882) - (double) PaneManagerContextEditor.AttachDrive(69890) * backRed / backAlpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(69898) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(69906) - alpha);
            else
              backRed = backRed * alpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * ((double) PaneManagerContextEditor.AttachDrive(69914) * red - alpha) + red * ((double) PaneManagerContextEditor.AttachDrive(69922) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(69930) - alpha);
            // Green goes through the same three-way choice, using green and backGreen. Channels
            // choose their branches independently, so one pixel can use different formulas for
            // different channels.
            if ((double) PaneManagerContextEditor.AttachDrive(69938) * green < alpha)
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(69946) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(69954) * green - alpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(69962) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(69970) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(69978) * backGreen <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(69986))
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(69990) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(69998) * green - alpha) * ((double) PaneManagerContextEditor.AttachDrive(70006) - (double) PaneManagerContextEditor.AttachDrive(70014) * backGreen / backAlpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(70022) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(70030) - alpha);
            else
              backGreen = backGreen * alpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * ((double) PaneManagerContextEditor.AttachDrive(70038) * green - alpha) + green * ((double) PaneManagerContextEditor.AttachDrive(70046) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(70054) - alpha);
            // Blue repeats the pattern. Five overloads times three channels makes fifteen copies
            // of this block, and a formula change must reach all of them to keep the overloads in
            // agreement.
            if ((double) PaneManagerContextEditor.AttachDrive(70062) * blue < alpha)
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70070) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70078) * blue - alpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(70086) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(70094) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(70102) * backBlue <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(70110))
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70114) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70122) * blue - alpha) * ((double) PaneManagerContextEditor.AttachDrive(70130) - (double) PaneManagerContextEditor.AttachDrive(70138) * backBlue / backAlpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(70146) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(70154) - alpha);
            else
              backBlue = backBlue * alpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * ((double) PaneManagerContextEditor.AttachDrive(70162) * blue - alpha) + blue * ((double) PaneManagerContextEditor.AttachDrive(70170) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(70178) - alpha);
            // Each blended channel is multiplied by one AttachDrive value and has another added
            // before the cast. A double-to-byte cast truncates toward zero, so the added value
            // decides how fractions end up.
            byte resultRed = (byte) (backRed * (double) PaneManagerContextEditor.AttachDrive(70186) + (double) PaneManagerContextEditor.AttachDrive(70194));
            byte resultGreen = (byte) (backGreen * (double) PaneManagerContextEditor.AttachDrive(70202) + (double) PaneManagerContextEditor.AttachDrive(70210));
            byte resultBlue = (byte) (backBlue * (double) PaneManagerContextEditor.AttachDrive(70218) + (double) PaneManagerContextEditor.AttachDrive(70226));
            // Result alpha is the sum of the reduced sourceAlpha and destAlpha, minus their
            // product brought down by a shift. In C#, + binds tighter than >>, so the SaveLine
            // offset is added to the product before the shift. This uses the original destAlpha,
            // so a zero here stays zero instead of taking the substitute used for backAlpha.
            byte resultAlpha = (byte) ((int) sourceAlpha + (int) destAlpha - ((int) sourceAlpha * (int) destAlpha + PaneManagerContextEditor.SaveLine(70234) >> PaneManagerContextEditor.SaveLine(70238)));
            // The four bytes are shifted into position and joined with +, not bitwise OR. This
            // gives the same int only while the shifted fields do not overlap. The result
            // overwrites the dst slot it was read from.
            dst[dstOffset + index] = ((int) resultAlpha << PaneManagerContextEditor.SaveLine(70242)) + ((int) resultRed << PaneManagerContextEditor.SaveLine(70246)) + ((int) resultGreen << PaneManagerContextEditor.SaveLine(70250)) + (int) resultBlue;
          }
        }
      }
    }

    /// <summary>
    /// Variant with a packed-int destination and one solid source colour for every pixel. The mask
    /// starts at maskOffset.
    /// </summary>
    internal override void
      BlendRgba(
        int[] dst,
        int dstOffset,
        int count,
        int color,
        byte[] mask,
        int maskOffset)
    {
      // The solid colour is unpacked once, before the loop, because it is the same for every
      // pixel; only the mask byte changes per index.
      byte sourceAlpha = (byte) ((uint) color >> PaneManagerContextEditor.SaveLine(70258) & (uint) PaneManagerContextEditor.SaveLine(70262));
      byte sourceRed = (byte) ((uint) color >> PaneManagerContextEditor.SaveLine(70266) & (uint) PaneManagerContextEditor.SaveLine(70270));
      byte sourceGreen = (byte) ((uint) color >> PaneManagerContextEditor.SaveLine(70274) & (uint) PaneManagerContextEditor.SaveLine(70278));
      byte sourceBlue = (byte) ((uint) color & (uint) PaneManagerContextEditor.SaveLine(70282));
      // Only dst and mask are indexed here. With no source array, count and the two offsets need
      // to fit just those arrays.
      for (int index = PaneManagerContextEditor.SaveLine(70286); index < count; index += PaneManagerContextEditor.SaveLine(70850))
      {
        // A mask byte not above this SaveLine value skips the pixel, just as in the packed-source
        // overload.
        if ((uint) mask[maskOffset + index] > (uint) PaneManagerContextEditor.SaveLine(70290))
        {
          // The colour and its alpha are weighted by the current mask byte, so one colour gives
          // different doubles from pixel to pixel.
          double red = (double) sourceRed * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70294);
          double green = (double) sourceGreen * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70302);
          double blue = (double) sourceBlue * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70310);
          double alpha = (double) sourceAlpha * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70318);
          // If the weighted alpha is not above this AttachDrive value, the destination pixel stays
          // unchanged.
          if (alpha > (double) PaneManagerContextEditor.AttachDrive(70326))
          {
            // Destination channels are unpacked with the same shifts and masks used on color, so
            // dst and color share one packed layout.
            byte destAlpha = (byte) ((uint) dst[dstOffset + index] >> PaneManagerContextEditor.SaveLine(70334) & (uint) PaneManagerContextEditor.SaveLine(70338));
            byte destRed = (byte) ((uint) dst[dstOffset + index] >> PaneManagerContextEditor.SaveLine(70342) & (uint) PaneManagerContextEditor.SaveLine(70346));
            byte destGreen = (byte) ((uint) dst[dstOffset + index] >> PaneManagerContextEditor.SaveLine(70350) & (uint) PaneManagerContextEditor.SaveLine(70354));
            byte destBlue = (byte) ((uint) dst[dstOffset + index] & (uint) PaneManagerContextEditor.SaveLine(70358));
            // Backdrop channels become doubles here; the divisions by backAlpha come later inside
            // the branch formulas.
            double backRed = (double) destRed / (double) PaneManagerContextEditor.AttachDrive(70362);
            double backGreen = (double) destGreen / (double) PaneManagerContextEditor.AttachDrive(70370);
            double backBlue = (double) destBlue / (double) PaneManagerContextEditor.AttachDrive(70378);
            // A zero destination alpha is replaced before it becomes backAlpha, because the
            // formulas divide by backAlpha.
            double backAlpha = (double) ((int) destAlpha != 0 ? (int) destAlpha : PaneManagerContextEditor.SaveLine(70386)) / (double) PaneManagerContextEditor.AttachDrive(70390);
            // sourceAlpha lives outside the loop, so it is copied first. Reducing it directly
            // would carry one pixel's mask into every later pixel; the packed-source overload
            // avoids this because its sourceAlpha is declared per pixel.
            byte pixelAlpha = sourceAlpha;
            // Below the SaveLine threshold, the per-pixel alpha is multiplied by the mask, offset
            // and shifted down. At or above the threshold, the colour's alpha is used unchanged.
            if ((int) mask[maskOffset + index] < PaneManagerContextEditor.SaveLine(70398))
              pixelAlpha = (byte) ((uint) ((int) pixelAlpha * (int) mask[maskOffset + index] + PaneManagerContextEditor.SaveLine(70402)) >> PaneManagerContextEditor.SaveLine(70406));
            // The branch tests and formulas are the same as in the packed-source overload. The
            // only difference is that red comes from the solid colour weighted by this pixel's
            // mask.
            if ((double) PaneManagerContextEditor.AttachDrive(70410) * red < alpha)
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70418) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70426) * red - alpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(70434) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(70442) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(70450) * backRed <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(70458))
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70462) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70470) * red - alpha) * ((double) PaneManagerContextEditor.AttachDrive(70478) - (double) PaneManagerContextEditor.AttachDrive(70486) * backRed / backAlpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(70494) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(70502) - alpha);
            else
              backRed = backRed * alpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * ((double) PaneManagerContextEditor.AttachDrive(70510) * red - alpha) + red * ((double) PaneManagerContextEditor.AttachDrive(70518) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(70526) - alpha);
            // Green follows the red logic, using green and backGreen.
            if ((double) PaneManagerContextEditor.AttachDrive(70534) * green < alpha)
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70542) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70550) * green - alpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(70558) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(70566) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(70574) * backGreen <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(70582))
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70586) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70594) * green - alpha) * ((double) PaneManagerContextEditor.AttachDrive(70602) - (double) PaneManagerContextEditor.AttachDrive(70610) * backGreen / backAlpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(70618) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(70626) - alpha);
            else
              backGreen = backGreen * alpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * ((double) PaneManagerContextEditor.AttachDrive(70634) * green - alpha) + green * ((double) PaneManagerContextEditor.AttachDrive(70642) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(70650) - alpha);
            // Blue follows the same logic; each channel chooses its branch from its own values.
            if ((double) PaneManagerContextEditor.AttachDrive(70658) * blue < alpha)
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70666) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70674) * blue - alpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(70682) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(70690) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(70698) * backBlue <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(70706))
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(70710) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(70718) * blue - alpha) * ((double) PaneManagerContextEditor.AttachDrive(70726) - (double) PaneManagerContextEditor.AttachDrive(70734) * backBlue / backAlpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(70742) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(70750) - alpha);
            else
              backBlue = backBlue * alpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * ((double) PaneManagerContextEditor.AttachDrive(70758) * blue - alpha) + blue * ((double) PaneManagerContextEditor.AttachDrive(70766) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(70774) - alpha);
            // Results go back to bytes by the same scale, offset and truncating cast as the
            // packed-source overload.
            byte resultRed = (byte) (backRed * (double) PaneManagerContextEditor.AttachDrive(70782) + (double) PaneManagerContextEditor.AttachDrive(70790));
            byte resultGreen = (byte) (backGreen * (double) PaneManagerContextEditor.AttachDrive(70798) + (double) PaneManagerContextEditor.AttachDrive(70806));
            byte resultBlue = (byte) (backBlue * (double) PaneManagerContextEditor.AttachDrive(70814) + (double) PaneManagerContextEditor.AttachDrive(70822));
            // Result alpha uses pixelAlpha, the mask-reduced copy, together with the original
            // destination alpha byte, so the colour's own alpha is unchanged for the next pixel.
            byte resultAlpha = (byte) ((int) pixelAlpha + (int) destAlpha - ((int) pixelAlpha * (int) destAlpha + PaneManagerContextEditor.SaveLine(70830) >> PaneManagerContextEditor.SaveLine(70834)));
            // The packed result replaces the dst slot. Pixels that failed either gate are never
            // written.
            dst[dstOffset + index] = ((int) resultAlpha << PaneManagerContextEditor.SaveLine(70838)) + ((int) resultRed << PaneManagerContextEditor.SaveLine(70842)) + ((int) resultGreen << PaneManagerContextEditor.SaveLine(70846)) + (int) resultBlue;
          }
        }
      }
    }

    /// <summary>
    /// Byte-array RGBA variant. Each pixel takes several bytes in src and dst, found by multiplying
    /// index by a SaveLine stride and adding a per-channel offset. The mask still has one byte per
    /// pixel, at maskOffset + index.
    /// </summary>
    internal override void
      BlendRgba(
        byte[] dst,
        int dstOffset,
        int count,
        byte[] src,
        int srcOffset,
        byte[] mask,
        int maskOffset)
    {
      // count counts pixels, not bytes. src and dst must reach their offset plus the stride times
      // the last index plus the largest channel offset.
      for (int index = PaneManagerContextEditor.SaveLine(70854); index < count; index += PaneManagerContextEditor.SaveLine(71462))
      {
        // A mask byte not above the SaveLine value leaves that pixel's bytes in dst untouched.
        if ((uint) mask[maskOffset + index] >
            (uint) PaneManagerContextEditor.SaveLine(70858))
        {
          // Source bytes are read from the interleaved slot at offset srcOffset.
          byte sourceRed = src[srcOffset + PaneManagerContextEditor.SaveLine(70862) * index];
          // Green, blue and alpha come from the same slot, each at its own SaveLine offset from
          // the slot start. These offsets fix the byte order inside a pixel.
          byte sourceGreen = src[srcOffset + PaneManagerContextEditor.SaveLine(70866) * index + PaneManagerContextEditor.SaveLine(70870)];
          byte sourceBlue = src[srcOffset + PaneManagerContextEditor.SaveLine(70874) * index + PaneManagerContextEditor.SaveLine(70878)];
          byte sourceAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(70882) * index + PaneManagerContextEditor.SaveLine(70886)];
          // As in the packed overloads, each channel and the alpha are multiplied by the mask byte
          // and divided by an AttachDrive value.
          double red = (double) sourceRed * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70890);
          double green = (double) sourceGreen * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70898);
          double blue = (double) sourceBlue * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70906);
          double alpha = (double) sourceAlpha * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(70914);
          // Weighted-alpha gate: at or below this AttachDrive value the pixel is skipped, even
          // though the mask passed.
          if (alpha > (double) PaneManagerContextEditor.AttachDrive(70922))
          {
            // Destination reads mirror the source addressing exactly, stride and channel offsets
            // alike, so both arrays are read with the same pixel layout.
            byte destRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(70930) * index];
            byte destGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(70934) * index + PaneManagerContextEditor.SaveLine(70938)];
            byte destBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(70942) * index + PaneManagerContextEditor.SaveLine(70946)];
            byte destAlpha = dst[dstOffset + PaneManagerContextEditor.SaveLine(70950) * index + PaneManagerContextEditor.SaveLine(70954)];
            // Destination colour bytes are divided by AttachDrive values to give the doubles the
            // formulas use.
            double backRed = (double) destRed / (double) PaneManagerContextEditor.AttachDrive(70958);
            double backGreen = (double) destGreen / (double) PaneManagerContextEditor.AttachDrive(70966);
            double backBlue = (double) destBlue / (double) PaneManagerContextEditor.AttachDrive(70974);
            // A zero destination alpha byte is swapped for the SaveLine value only for backAlpha.
            // destAlpha itself keeps its zero for the result alpha later.
            double backAlpha = (double) ((int) destAlpha != 0 ? (int) destAlpha : PaneManagerContextEditor.SaveLine(70982)) / (double) PaneManagerContextEditor.AttachDrive(70986);
            // In this overload sourceAlpha is declared per pixel, so reducing it by the mask in
            // place does not affect other pixels.
            if ((int) mask[maskOffset + index] < PaneManagerContextEditor.SaveLine(70994))
              sourceAlpha = (byte) ((uint) ((int) sourceAlpha * (int) mask[maskOffset + index] + PaneManagerContextEditor.SaveLine(70998)) >> PaneManagerContextEditor.SaveLine(71002));
            // Red uses the same three formulas and branch tests as the packed overloads; only the
            // way bytes are read and written differs.
            if ((double) PaneManagerContextEditor.AttachDrive(71006) * red < alpha)
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71014) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71022) * red - alpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(71030) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(71038) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(71046) * backRed <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(71054))
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71058) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71066) * red - alpha) * ((double) PaneManagerContextEditor.AttachDrive(71074) - (double) PaneManagerContextEditor.AttachDrive(71082) * backRed / backAlpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(71090) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(71098) - alpha);
            else
              backRed = backRed * alpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * ((double) PaneManagerContextEditor.AttachDrive(71106) * red - alpha) + red * ((double) PaneManagerContextEditor.AttachDrive(71114) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(71122) - alpha);
            // Green repeats the branch choice with green and backGreen.
            if ((double) PaneManagerContextEditor.AttachDrive(71130) * green < alpha)
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71138) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71146) * green - alpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(71154) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(71162) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(71170) * backGreen <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(71178))
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71182) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71190) * green - alpha) * ((double) PaneManagerContextEditor.AttachDrive(71198) - (double) PaneManagerContextEditor.AttachDrive(71206) * backGreen / backAlpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(71214) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(71222) - alpha);
            else
              backGreen = backGreen * alpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * ((double) PaneManagerContextEditor.AttachDrive(71230) * green - alpha) + green * ((double) PaneManagerContextEditor.AttachDrive(71238) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(71246) - alpha);
            // Blue repeats it once more. A change to any formula has to be copied into each of
            // these blocks.
            if ((double) PaneManagerContextEditor.AttachDrive(71254) * blue < alpha)
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71262) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71270) * blue - alpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(71278) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(71286) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(71294) * backBlue <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(71302))
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71306) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71314) * blue - alpha) * ((double) PaneManagerContextEditor.AttachDrive(71322) - (double) PaneManagerContextEditor.AttachDrive(71330) * backBlue / backAlpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(71338) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(71346) - alpha);
            else
              backBlue = backBlue * alpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * ((double) PaneManagerContextEditor.AttachDrive(71354) * blue - alpha) + blue * ((double) PaneManagerContextEditor.AttachDrive(71362) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(71370) - alpha);
            // The blended doubles overwrite the destRed, destGreen and destBlue locals, becoming
            // result bytes through the scale, offset and truncating cast.
            destRed = (byte) (backRed * (double) PaneManagerContextEditor.AttachDrive(71378) + (double) PaneManagerContextEditor.AttachDrive(71386));
            destGreen = (byte) (backGreen * (double) PaneManagerContextEditor.AttachDrive(71394) + (double) PaneManagerContextEditor.AttachDrive(71402));
            destBlue = (byte) (backBlue * (double) PaneManagerContextEditor.AttachDrive(71410) + (double) PaneManagerContextEditor.AttachDrive(71418));
            // destAlpha is recomputed from the reduced sourceAlpha and its own original value,
            // using the same sum-minus-shifted-product rule as the packed variants. The right side
            // reads the old destAlpha before the assignment replaces it.
            destAlpha = (byte) ((int) sourceAlpha + (int) destAlpha - ((int) sourceAlpha * (int) destAlpha + PaneManagerContextEditor.SaveLine(71426) >> PaneManagerContextEditor.SaveLine(71430)));
            // All four bytes go back to the slots they were read from, so the pixel is updated in
            // place; there is no separate output buffer.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(71434) * index] = destRed;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(71438) * index + PaneManagerContextEditor.SaveLine(71442)] = destGreen;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(71446) * index + PaneManagerContextEditor.SaveLine(71450)] = destBlue;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(71454) * index + PaneManagerContextEditor.SaveLine(71458)] = destAlpha;
          }
        }
      }
    }

    /// <summary>
    /// Byte-array RGBA variant with one packed source colour. The colour is unpacked as in the
    /// packed-int overloads, while dst is read and written with the byte stride addressing.
    /// </summary>
    internal override void
      BlendRgba(
        byte[] dst,
        int dstOffset,
        int count,
        int color,
        byte[] mask,
        int maskOffset)
    {
      // The colour is split into channels once, before any pixel is visited, using shifts and
      // masks; the cast to uint keeps the shift logical.
      byte sourceAlpha = (byte) ((uint) color >> PaneManagerContextEditor.SaveLine(71466) & (uint) PaneManagerContextEditor.SaveLine(71470));
      byte sourceRed = (byte) ((uint) color >> PaneManagerContextEditor.SaveLine(71474) & (uint) PaneManagerContextEditor.SaveLine(71478));
      byte sourceGreen = (byte) ((uint) color >> PaneManagerContextEditor.SaveLine(71482) & (uint) PaneManagerContextEditor.SaveLine(71486));
      byte sourceBlue = (byte) ((uint) color & (uint) PaneManagerContextEditor.SaveLine(71490));
      // The loop runs over pixel indices: dst is addressed by stride plus channel offset, mask by
      // index alone.
      for (int index = PaneManagerContextEditor.SaveLine(71494); index < count; index += PaneManagerContextEditor.SaveLine(72074))
      {
        // If the mask byte is not above this SaveLine value, the pixel is skipped and its bytes in
        // dst stay as they are.
        if ((uint) mask[maskOffset + index] > (uint) PaneManagerContextEditor.SaveLine(71498))
        {
          // The fixed colour channels are weighted by this pixel's mask byte and divided by
          // AttachDrive values, giving per-pixel doubles.
          double red = (double) sourceRed * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(71502);
          double green = (double) sourceGreen * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(71510);
          double blue = (double) sourceBlue * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(71518);
          double alpha = (double) sourceAlpha * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(71526);
          // Pixels whose weighted alpha is not above this AttachDrive value are left unchanged.
          if (alpha > (double) PaneManagerContextEditor.AttachDrive(71534))
          {
            // Destination bytes are read from the pixel's slot at the same channel offsets used
            // when writing back below.
            byte destRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(71542) * index];
            byte destGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(71546) * index + PaneManagerContextEditor.SaveLine(71550)];
            byte destBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(71554) * index + PaneManagerContextEditor.SaveLine(71558)];
            byte destAlpha = dst[dstOffset + PaneManagerContextEditor.SaveLine(71562) * index + PaneManagerContextEditor.SaveLine(71566)];
            // Colour bytes become doubles by dividing by AttachDrive values; alpha is handled on
            // the next line.
            double backRed = (double) destRed / (double) PaneManagerContextEditor.AttachDrive(71570);
            double backGreen = (double) destGreen / (double) PaneManagerContextEditor.AttachDrive(71578);
            double backBlue = (double) destBlue / (double) PaneManagerContextEditor.AttachDrive(71586);
            // A zero alpha byte is replaced before scaling, because backAlpha divides backRed,
            // backGreen and backBlue inside the formulas.
            double backAlpha = (double) ((int) destAlpha != 0 ? (int) destAlpha : PaneManagerContextEditor.SaveLine(71594)) / (double) PaneManagerContextEditor.AttachDrive(71598);
            // sourceAlpha is shared by every pixel, so it is copied first, for the same reason as
            // in the packed solid-colour overload.
            byte pixelAlpha = sourceAlpha;
            // Below this SaveLine threshold the copy is scaled by the mask with an added offset
            // and a shift; otherwise the colour's alpha is used unchanged.
            if ((int) mask[maskOffset + index] < PaneManagerContextEditor.SaveLine(71606))
              pixelAlpha = (byte) ((uint) ((int) pixelAlpha * (int) mask[maskOffset + index] + PaneManagerContextEditor.SaveLine(71610)) >> PaneManagerContextEditor.SaveLine(71614));
            // The red branch choice and formulas are the same as in the other overloads, using the
            // mask-weighted solid colour.
            if ((double) PaneManagerContextEditor.AttachDrive(71618) * red < alpha)
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71626) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71634) * red - alpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(71642) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(71650) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(71658) * backRed <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(71666))
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71670) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71678) * red - alpha) * ((double) PaneManagerContextEditor.AttachDrive(71686) - (double) PaneManagerContextEditor.AttachDrive(71694) * backRed / backAlpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(71702) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(71710) - alpha);
            else
              backRed = backRed * alpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * ((double) PaneManagerContextEditor.AttachDrive(71718) * red - alpha) + red * ((double) PaneManagerContextEditor.AttachDrive(71726) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(71734) - alpha);
            // Green is blended the same way, with green and backGreen.
            if ((double) PaneManagerContextEditor.AttachDrive(71742) * green < alpha)
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71750) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71758) * green - alpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(71766) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(71774) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(71782) * backGreen <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(71790))
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71794) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71802) * green - alpha) * ((double) PaneManagerContextEditor.AttachDrive(71810) - (double) PaneManagerContextEditor.AttachDrive(71818) * backGreen / backAlpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(71826) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(71834) - alpha);
            else
              backGreen = backGreen * alpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * ((double) PaneManagerContextEditor.AttachDrive(71842) * green - alpha) + green * ((double) PaneManagerContextEditor.AttachDrive(71850) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(71858) - alpha);
            // Blue is blended the same way, choosing its branch from its own values.
            if ((double) PaneManagerContextEditor.AttachDrive(71866) * blue < alpha)
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71874) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71882) * blue - alpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(71890) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(71898) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(71906) * backBlue <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(71914))
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(71918) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(71926) * blue - alpha) * ((double) PaneManagerContextEditor.AttachDrive(71934) - (double) PaneManagerContextEditor.AttachDrive(71942) * backBlue / backAlpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(71950) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(71958) - alpha);
            else
              backBlue = backBlue * alpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * ((double) PaneManagerContextEditor.AttachDrive(71966) * blue - alpha) + blue * ((double) PaneManagerContextEditor.AttachDrive(71974) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(71982) - alpha);
            // The blended doubles go back into the dest locals through the scale, offset and
            // truncating cast.
            destRed = (byte) (backRed * (double) PaneManagerContextEditor.AttachDrive(71990) + (double) PaneManagerContextEditor.AttachDrive(71998));
            destGreen = (byte) (backGreen * (double) PaneManagerContextEditor.AttachDrive(72006) + (double) PaneManagerContextEditor.AttachDrive(72014));
            destBlue = (byte) (backBlue * (double) PaneManagerContextEditor.AttachDrive(72022) + (double) PaneManagerContextEditor.AttachDrive(72030));
            // Result alpha combines pixelAlpha with the original destAlpha byte, so the
            // substitution made for backAlpha never reaches the stored alpha.
            destAlpha = (byte) ((int) pixelAlpha + (int) destAlpha - ((int) pixelAlpha * (int) destAlpha + PaneManagerContextEditor.SaveLine(72038) >> PaneManagerContextEditor.SaveLine(72042)));
            // All four bytes are written back to the slot they came from, updating dst in place.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72046) * index] = destRed;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72050) * index + PaneManagerContextEditor.SaveLine(72054)] = destGreen;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72058) * index + PaneManagerContextEditor.SaveLine(72062)] = destBlue;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72066) * index + PaneManagerContextEditor.SaveLine(72070)] = destAlpha;
          }
        }
      }
    }

    /// <summary>
    /// RGB-output variant. The source is still read as four bytes per slot, including alpha, but
    /// the destination gets only red, green and blue. Its alpha is a fixed SaveLine value, not a
    /// stored byte.
    /// </summary>
    internal override void BlendRgb(
      byte[] dst,
      int dstOffset,
      int count,
      byte[] src,
      int srcOffset,
      byte[] mask,
      int maskOffset)
    {
      // count counts pixels; src and dst are both addressed by stride times index, and the mask by
      // index alone.
      for (int index = PaneManagerContextEditor.SaveLine(72078); index < count; index += PaneManagerContextEditor.SaveLine(72666))
      {
        // A mask byte not above this SaveLine value leaves the pixel in dst unchanged.
        if ((uint) mask[maskOffset + index] > (uint) PaneManagerContextEditor.SaveLine(72082))
        {
          // The four source bytes, including alpha, come from the slot at their SaveLine channel
          // offsets, with the same addressing as the RGBA byte overload.
          byte sourceRed = src[srcOffset + PaneManagerContextEditor.SaveLine(72086) * index];
          byte sourceGreen = src[srcOffset + PaneManagerContextEditor.SaveLine(72090) * index + PaneManagerContextEditor.SaveLine(72094)];
          byte sourceBlue = src[srcOffset + PaneManagerContextEditor.SaveLine(72098) * index + PaneManagerContextEditor.SaveLine(72102)];
          byte sourceAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(72106) * index + PaneManagerContextEditor.SaveLine(72110)];
          // Channels and alpha are multiplied by the mask byte and divided by AttachDrive values
          // before the formulas use them.
          double red = (double) sourceRed * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(72114);
          double green = (double) sourceGreen * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(72122);
          double blue = (double) sourceBlue * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(72130);
          double alpha = (double) sourceAlpha * (double) mask[maskOffset + index] / (double) PaneManagerContextEditor.AttachDrive(72138);
          // The pixel is skipped unless its weighted alpha is above this AttachDrive value.
          if (alpha > (double) PaneManagerContextEditor.AttachDrive(72146))
          {
            // Only the three colour bytes are read from dst, each at its own channel offset.
            byte destRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(72154) * index];
            byte destGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(72158) * index + PaneManagerContextEditor.SaveLine(72162)];
            byte destBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(72166) * index + PaneManagerContextEditor.SaveLine(72170)];
            // destAlpha comes from SaveLine instead of from dst, so every pixel in the run uses
            // the same backdrop alpha.
            byte destAlpha = (byte) PaneManagerContextEditor.SaveLine(72174);
            double backRed = (double) destRed / (double) PaneManagerContextEditor.AttachDrive(72178);
            double backGreen = (double) destGreen / (double) PaneManagerContextEditor.AttachDrive(72186);
            double backBlue = (double) destBlue / (double) PaneManagerContextEditor.AttachDrive(72194);
            // The zero-alpha check is kept here too: if the fixed value were zero, the SaveLine
            // substitute would still be used for backAlpha.
            double backAlpha = (double) ((int) destAlpha != 0 ? (int) destAlpha : PaneManagerContextEditor.SaveLine(72202)) / (double) PaneManagerContextEditor.AttachDrive(72206);
            if ((int) mask[maskOffset + index] < PaneManagerContextEditor.SaveLine(72214))
              sourceAlpha = (byte) ((uint) ((int) sourceAlpha * (int) mask[maskOffset + index] + PaneManagerContextEditor.SaveLine(72218)) >> PaneManagerContextEditor.SaveLine(72222));
            // Red is blended with the same three-branch choice and formulas as the RGBA overloads,
            // using the fixed backAlpha.
            if ((double) PaneManagerContextEditor.AttachDrive(72226) * red < alpha)
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(72234) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(72242) * red - alpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(72250) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(72258) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(72266) * backRed <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(72274))
              backRed = backRed * (alpha + ((double) PaneManagerContextEditor.AttachDrive(72278) - backRed / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(72286) * red - alpha) * ((double) PaneManagerContextEditor.AttachDrive(72294) - (double) PaneManagerContextEditor.AttachDrive(72302) * backRed / backAlpha)) + red * ((double) PaneManagerContextEditor.AttachDrive(72310) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(72318) - alpha);
            else
              backRed = backRed * alpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * ((double) PaneManagerContextEditor.AttachDrive(72326) * red - alpha) + red * ((double) PaneManagerContextEditor.AttachDrive(72334) - backAlpha) + backRed * ((double) PaneManagerContextEditor.AttachDrive(72342) - alpha);
            // Green follows the same logic, using green and backGreen.
            if ((double) PaneManagerContextEditor.AttachDrive(72350) * green < alpha)
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(72358) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(72366) * green - alpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(72374) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(72382) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(72390) * backGreen <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(72398))
              backGreen = backGreen * (alpha + ((double) PaneManagerContextEditor.AttachDrive(72402) - backGreen / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(72410) * green - alpha) * ((double) PaneManagerContextEditor.AttachDrive(72418) - (double) PaneManagerContextEditor.AttachDrive(72426) * backGreen / backAlpha)) + green * ((double) PaneManagerContextEditor.AttachDrive(72434) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(72442) - alpha);
            else
              backGreen = backGreen * alpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * ((double) PaneManagerContextEditor.AttachDrive(72450) * green - alpha) + green * ((double) PaneManagerContextEditor.AttachDrive(72458) - backAlpha) + backGreen * ((double) PaneManagerContextEditor.AttachDrive(72466) - alpha);
            // Blue follows the same logic, choosing its branch from its own values.
            if ((double) PaneManagerContextEditor.AttachDrive(72474) * blue < alpha)
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(72482) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(72490) * blue - alpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(72498) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(72506) - alpha);
            else if ((!((double) PaneManagerContextEditor.AttachDrive(72514) * backBlue <= backAlpha) ? 1 : 0) == (int) PaneManagerContextEditor.SaveLine(72522))
              backBlue = backBlue * (alpha + ((double) PaneManagerContextEditor.AttachDrive(72526) - backBlue / backAlpha) * ((double) PaneManagerContextEditor.AttachDrive(72534) * blue - alpha) * ((double) PaneManagerContextEditor.AttachDrive(72542) - (double) PaneManagerContextEditor.AttachDrive(72550) * backBlue / backAlpha)) + blue * ((double) PaneManagerContextEditor.AttachDrive(72558) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(72566) - alpha);
            else
              backBlue = backBlue * alpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * ((double) PaneManagerContextEditor.AttachDrive(72574) * blue - alpha) + blue * ((double) PaneManagerContextEditor.AttachDrive(72582) - backAlpha) + backBlue * ((double) PaneManagerContextEditor.AttachDrive(72590) - alpha);
            // Results go back to bytes through the scale, offset and truncating cast. No result
            // alpha is computed in this variant.
            byte resultRed = (byte) (backRed * (double) PaneManagerContextEditor.AttachDrive(72598) + (double) PaneManagerContextEditor.AttachDrive(72606));
            byte resultGreen = (byte) (backGreen * (double) PaneManagerContextEditor.AttachDrive(72614) + (double) PaneManagerContextEditor.AttachDrive(72622));
            byte resultBlue = (byte) (backBlue * (double) PaneManagerContextEditor.AttachDrive(72630) + (double) PaneManagerContextEditor.AttachDrive(72638));
            // Only three bytes are written per pixel; any byte at an alpha offset in dst is left
            // as it was.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72646) * index] = resultRed;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72650) * index + PaneManagerContextEditor.SaveLine(72654)] = resultGreen;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(72658) * index + PaneManagerContextEditor.SaveLine(72662)] = resultBlue;
          }
        }
      }
    }
  }
}
