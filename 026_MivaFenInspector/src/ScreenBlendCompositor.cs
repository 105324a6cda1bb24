/*
 * Composites a source onto a destination buffer in place, under a per-pixel coverage mask. The
 * source is either a per-pixel array or one packed int colour. Each override follows the same
 * path: skip a pixel whose coverage fails a threshold, scale the incoming values by partial
 * coverage, skip again if the incoming weight fails a second threshold, weight the incoming and
 * destination values, combine each pair as a + b - ((a*b + k) >> s), and write back. No fields are
 * declared, so a call depends only on its arguments and on what PaneManagerContextEditor.SaveLine
 * returns. Every shift, mask, stride, threshold, loop bound and constant opacity comes from that
 * method.
 */
namespace MivaFen.Inspector
{
  /// <summary>
  /// Supplies the per-pixel coverage blends for packed-integer, byte-wise, opaque and
  /// single-channel targets. Each overload walks count pixels, starting at its own offset
  /// into the destination, source and coverage arrays.
  /// </summary>
  internal class ScreenBlendCompositor : BlendCompositor
  {
    public ScreenBlendCompositor()
      : base() { }

    /// <summary>
    /// Blends a per-pixel packed source colour array into a packed destination. Index i addresses
    /// the destination, source and coverage arrays together, so all three must hold at least
    /// count entries past their offsets.
    /// </summary>
    internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      // Start and step both come from SaveLine, so the walk is not guaranteed to be one pixel at a
      // time from zero. Keep the bound check against count as it is.
      for (int i = PaneManagerContextEditor.SaveLine(68286); i < count; i += PaneManagerContextEditor.SaveLine(68482))
      {
        // Pixels whose coverage is not above this threshold are skipped entirely, and the
        // destination keeps its old value. The threshold is cast to uint, so a negative value from
        // SaveLine would become a very large bound and no pixel would pass.
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(68290))
        {
          // The source int is split into four bytes by shift-and-mask. The (byte) cast keeps only
          // the low eight bits of each result, so every channel lies in 0..255 whatever mask is
          // returned.
          byte base_alpha_second = (byte)(src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(68294) & PaneManagerContextEditor.SaveLine(68298));
          byte new_red_second = (byte)(src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(68302) & PaneManagerContextEditor.SaveLine(68306));
          byte new_green_second = (byte)(src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(68310) & PaneManagerContextEditor.SaveLine(68314));
          byte new_blue_second = (byte)(src[srcOffset + i] & PaneManagerContextEditor.SaveLine(68318));

          // Partial coverage scales all four incoming values, alpha included, as (value * m + k)
          // >> s. At or above this bound the bytes are used unscaled. A product of two bytes is at
          // most 65025, so the int arithmetic cannot overflow before the shift.
          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(68322))
          {
            new_red_second = (byte)((new_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68326)) >> PaneManagerContextEditor.SaveLine(68330));
            new_green_second = (byte)((new_green_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68334)) >> PaneManagerContextEditor.SaveLine(68338));
            new_blue_second = (byte)((new_blue_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68342)) >> PaneManagerContextEditor.SaveLine(68346));
            base_alpha_second = (byte)((base_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68350)) >> PaneManagerContextEditor.SaveLine(68354));
          }

          // An incoming alpha at or below this threshold leaves the destination pixel unchanged,
          // so fully faded source pixels cost no destination reads.
          if (base_alpha_second > (uint)PaneManagerContextEditor.SaveLine(68358))
          {
            // The colour channels were already scaled by coverage above and are now multiplied by
            // the coverage-scaled alpha as well. Coverage therefore enters each colour channel
            // twice and the alpha once.
            byte new_red_premultiplied_first = (byte)((new_red_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68362)) >> PaneManagerContextEditor.SaveLine(68366));
            byte new_green_premultiplied_first = (byte)((new_green_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68370)) >> PaneManagerContextEditor.SaveLine(68374));
            byte new_blue_premultiplied_first = (byte)((new_blue_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68378)) >> PaneManagerContextEditor.SaveLine(68382));

            // The destination pixel is unpacked with the same shift-and-mask scheme. Its colour is
            // then weighted by its own alpha, so both operands of the combine are alpha-weighted
            // values.
            byte base_alpha_first = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(68386) & PaneManagerContextEditor.SaveLine(68390));
            byte base_red_first = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(68394) & PaneManagerContextEditor.SaveLine(68398));
            byte base_green_first = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(68402) & PaneManagerContextEditor.SaveLine(68406));
            byte base_blue_first = (byte)(dst[dstOffset + i] & PaneManagerContextEditor.SaveLine(68410));

            byte base_red_premultiplied = (byte)((base_red_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68414)) >> PaneManagerContextEditor.SaveLine(68418));
            byte base_green_premultiplied = (byte)((base_green_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68422)) >> PaneManagerContextEditor.SaveLine(68426));
            byte base_blue_premultiplied = (byte)((base_blue_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68430)) >> PaneManagerContextEditor.SaveLine(68434));

            // Each channel is combined as a + b - ((a*b + k) >> s), where a is the weighted source
            // and b the weighted destination. The subtracted term removes the overlap of the two.
            // The sum is computed in int and the (byte) cast keeps its low eight bits.
            base_red_first = (byte)(new_red_premultiplied_first + base_red_premultiplied - ((new_red_premultiplied_first * base_red_premultiplied + PaneManagerContextEditor.SaveLine(68438)) >> PaneManagerContextEditor.SaveLine(68442)));
            base_green_first = (byte)(new_green_premultiplied_first + base_green_premultiplied - ((new_green_premultiplied_first * base_green_premultiplied + PaneManagerContextEditor.SaveLine(68446)) >> PaneManagerContextEditor.SaveLine(68450)));
            base_blue_first = (byte)(new_blue_premultiplied_first + base_blue_premultiplied - ((new_blue_premultiplied_first * base_blue_premultiplied + PaneManagerContextEditor.SaveLine(68454)) >> PaneManagerContextEditor.SaveLine(68458)));
            // Alpha uses the same combine, but on the coverage-scaled incoming alpha and the raw
            // destination alpha, not on weighted values.
            base_alpha_first = (byte)(base_alpha_second + base_alpha_first - ((base_alpha_second * base_alpha_first + PaneManagerContextEditor.SaveLine(68462)) >> PaneManagerContextEditor.SaveLine(68466)));

            // The four bytes are shifted and summed back into one int. No step divides by the
            // combined alpha, so the stored colour stays in its alpha-weighted form.
            dst[dstOffset + i] = (base_alpha_first << PaneManagerContextEditor.SaveLine(68470)) + (base_red_first << PaneManagerContextEditor.SaveLine(68474)) + (base_green_first << PaneManagerContextEditor.SaveLine(68478)) + base_blue_first;
          }
        }
      }
    }

    /// <summary>
    /// Same pipeline as the array overload, but every pixel unpacks the single color argument, so
    /// only coverage varies across the run. The unpacking stays inside the loop because the
    /// coverage step overwrites these locals, and the next pixel needs fresh copies.
    /// </summary>
    internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
    {
      // As in the array overload, start and step come from SaveLine. dst is read at dstOffset + i
      // and mask at maskOffset + i, so both need count entries past their offsets; color needs no
      // offset.
      for (int i = PaneManagerContextEditor.SaveLine(68486); i < count; i += PaneManagerContextEditor.SaveLine(68682))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(68490))
        {
          byte base_alpha_second = (byte)(color >> PaneManagerContextEditor.SaveLine(68494) & PaneManagerContextEditor.SaveLine(68498));
          byte new_red_second = (byte)(color >> PaneManagerContextEditor.SaveLine(68502) & PaneManagerContextEditor.SaveLine(68506));
          byte new_green_second = (byte)(color >> PaneManagerContextEditor.SaveLine(68510) & PaneManagerContextEditor.SaveLine(68514));
          byte new_blue_second = (byte)(color & PaneManagerContextEditor.SaveLine(68518));

          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(68522))
          {
            new_red_second = (byte)((new_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68526)) >> PaneManagerContextEditor.SaveLine(68530));
            new_green_second = (byte)((new_green_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68534)) >> PaneManagerContextEditor.SaveLine(68538));
            new_blue_second = (byte)((new_blue_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68542)) >> PaneManagerContextEditor.SaveLine(68546));
            base_alpha_second = (byte)((base_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68550)) >> PaneManagerContextEditor.SaveLine(68554));
          }

          // The gate tests the coverage-scaled alpha of the colour. Where coverage reduces it to
          // the threshold, the pixel is skipped even though coverage passed the first test.
          if (base_alpha_second > (uint)PaneManagerContextEditor.SaveLine(68558))
          {
            byte new_red_premultiplied_first = (byte)((new_red_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68562)) >> PaneManagerContextEditor.SaveLine(68566));
            byte new_green_premultiplied_first = (byte)((new_green_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68570)) >> PaneManagerContextEditor.SaveLine(68574));
            byte new_blue_premultiplied_first = (byte)((new_blue_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68578)) >> PaneManagerContextEditor.SaveLine(68582));

            // The destination is read only after both gates, so skipped pixels leave it untouched.
            byte base_alpha_first = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(68586) & PaneManagerContextEditor.SaveLine(68590));
            byte base_red_first = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(68594) & PaneManagerContextEditor.SaveLine(68598));
            byte base_green_first = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(68602) & PaneManagerContextEditor.SaveLine(68606));
            byte base_blue_first = (byte)(dst[dstOffset + i] & PaneManagerContextEditor.SaveLine(68610));

            byte base_red_premultiplied = (byte)((base_red_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68614)) >> PaneManagerContextEditor.SaveLine(68618));
            byte base_green_premultiplied = (byte)((base_green_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68622)) >> PaneManagerContextEditor.SaveLine(68626));
            byte base_blue_premultiplied = (byte)((base_blue_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68630)) >> PaneManagerContextEditor.SaveLine(68634));

            base_red_first = (byte)(new_red_premultiplied_first + base_red_premultiplied - ((new_red_premultiplied_first * base_red_premultiplied + PaneManagerContextEditor.SaveLine(68638)) >> PaneManagerContextEditor.SaveLine(68642)));
            base_green_first = (byte)(new_green_premultiplied_first + base_green_premultiplied - ((new_green_premultiplied_first * base_green_premultiplied + PaneManagerContextEditor.SaveLine(68646)) >> PaneManagerContextEditor.SaveLine(68650)));
            base_blue_first = (byte)(new_blue_premultiplied_first + base_blue_premultiplied - ((new_blue_premultiplied_first * base_blue_premultiplied + PaneManagerContextEditor.SaveLine(68654)) >> PaneManagerContextEditor.SaveLine(68658)));
            // The result alpha is built from the colour's scaled alpha and the destination alpha
            // with the same combine used on the channels.
            base_alpha_first = (byte)(base_alpha_second + base_alpha_first - ((base_alpha_second * base_alpha_first + PaneManagerContextEditor.SaveLine(68662)) >> PaneManagerContextEditor.SaveLine(68666)));

            dst[dstOffset + i] = (base_alpha_first << PaneManagerContextEditor.SaveLine(68670)) + (base_red_first << PaneManagerContextEditor.SaveLine(68674)) + (base_green_first << PaneManagerContextEditor.SaveLine(68678)) + base_blue_first;
          }
        }
      }
    }

    /// <summary>
    /// Byte-buffer overload. Source and destination hold several bytes per pixel at a stride from
    /// SaveLine, while the mask still holds one byte per pixel at maskOffset + i. Each buffer must
    /// reach its offset plus stride*(count-1) plus its largest channel offset.
    /// </summary>
    internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      for (int i = PaneManagerContextEditor.SaveLine(68686); i < count; i += PaneManagerContextEditor.SaveLine(68898))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(68690))
        {
          // The byte at the start of each source pixel is held in base_blue_second. The steps
          // below pair it by position with the destination byte at the pixel start, held in
          // base_red_first. Pairing runs by byte position, so both buffers must use the same
          // channel order.
          byte base_blue_second = src[srcOffset + PaneManagerContextEditor.SaveLine(68694) * i];
          byte new_green_second = src[srcOffset + PaneManagerContextEditor.SaveLine(68698) * i + PaneManagerContextEditor.SaveLine(68702)];
          byte new_red_second = src[srcOffset + PaneManagerContextEditor.SaveLine(68706) * i + PaneManagerContextEditor.SaveLine(68710)];
          byte new_alpha_second = src[srcOffset + PaneManagerContextEditor.SaveLine(68714) * i + PaneManagerContextEditor.SaveLine(68718)];

          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(68722))
          {
            base_blue_second = (byte)((base_blue_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68726)) >> PaneManagerContextEditor.SaveLine(68730));
            new_green_second = (byte)((new_green_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68734)) >> PaneManagerContextEditor.SaveLine(68738));
            new_red_second = (byte)((new_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68742)) >> PaneManagerContextEditor.SaveLine(68746));
            new_alpha_second = (byte)((new_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68750)) >> PaneManagerContextEditor.SaveLine(68754));
          }

          // new_alpha_second holds the byte read at the last source offset. It gates the write and
          // weights the other three incoming bytes.
          if (new_alpha_second > (uint)PaneManagerContextEditor.SaveLine(68758))
          {
            byte new_red_premultiplied_first = (byte)((base_blue_second * new_alpha_second + PaneManagerContextEditor.SaveLine(68762)) >> PaneManagerContextEditor.SaveLine(68766));
            byte new_green_premultiplied_first = (byte)((new_green_second * new_alpha_second + PaneManagerContextEditor.SaveLine(68770)) >> PaneManagerContextEditor.SaveLine(68774));
            byte new_blue_premultiplied_first = (byte)((new_red_second * new_alpha_second + PaneManagerContextEditor.SaveLine(68778)) >> PaneManagerContextEditor.SaveLine(68782));

            // The destination bytes are read with the same stride-and-offset pattern as the
            // source, each from its own SaveLine call. The destination's last byte serves as its
            // weight.
            byte base_red_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(68786) * i];
            byte base_green_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(68790) * i + PaneManagerContextEditor.SaveLine(68794)];
            byte base_blue_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(68798) * i + PaneManagerContextEditor.SaveLine(68802)];
            byte base_alpha_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(68806) * i + PaneManagerContextEditor.SaveLine(68810)];
            byte base_red_premultiplied = (byte)((base_red_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68814)) >> PaneManagerContextEditor.SaveLine(68818));
            byte base_green_premultiplied = (byte)((base_green_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68822)) >> PaneManagerContextEditor.SaveLine(68826));
            byte base_blue_premultiplied = (byte)((base_blue_first * base_alpha_first + PaneManagerContextEditor.SaveLine(68830)) >> PaneManagerContextEditor.SaveLine(68834));
            base_red_first = (byte)(new_red_premultiplied_first + base_red_premultiplied - ((new_red_premultiplied_first * base_red_premultiplied + PaneManagerContextEditor.SaveLine(68838)) >> PaneManagerContextEditor.SaveLine(68842)));
            base_green_first = (byte)(new_green_premultiplied_first + base_green_premultiplied - ((new_green_premultiplied_first * base_green_premultiplied + PaneManagerContextEditor.SaveLine(68846)) >> PaneManagerContextEditor.SaveLine(68850)));
            base_blue_first = (byte)(new_blue_premultiplied_first + base_blue_premultiplied - ((new_blue_premultiplied_first * base_blue_premultiplied + PaneManagerContextEditor.SaveLine(68854)) >> PaneManagerContextEditor.SaveLine(68858)));
            // The combined alpha uses the coverage-scaled incoming weight and the destination's
            // last byte, not their weighted forms.
            base_alpha_first = (byte)(new_alpha_second + base_alpha_first - ((new_alpha_second * base_alpha_first + PaneManagerContextEditor.SaveLine(68862)) >> PaneManagerContextEditor.SaveLine(68866)));

            // All four bytes, the combined alpha included, are written back at the positions they
            // were read from.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(68870) * i] = base_red_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(68874) * i + PaneManagerContextEditor.SaveLine(68878)] = base_green_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(68882) * i + PaneManagerContextEditor.SaveLine(68886)] = base_blue_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(68890) * i + PaneManagerContextEditor.SaveLine(68894)] = base_alpha_first;
          }
        }
      }
    }

    /// <summary>
    /// Packed colour onto a four-byte destination. The color int is unpacked as in the int
    /// overloads and then written into the byte layout, so each field's shift decides which
    /// destination byte it meets. new_red_second meets the byte at the pixel start,
    /// new_green_second and new_blue_second the next offsets, and base_alpha_second the last.
    /// </summary>
    internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
    {
      for (int i = PaneManagerContextEditor.SaveLine(68902); i < count; i += PaneManagerContextEditor.SaveLine(69114))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(68906))
        {
          byte base_alpha_second = (byte)(color >> PaneManagerContextEditor.SaveLine(68910) & PaneManagerContextEditor.SaveLine(68914));
          byte new_red_second = (byte)(color >> PaneManagerContextEditor.SaveLine(68918) & PaneManagerContextEditor.SaveLine(68922));
          byte new_green_second = (byte)(color >> PaneManagerContextEditor.SaveLine(68926) & PaneManagerContextEditor.SaveLine(68930));
          byte new_blue_second = (byte)(color & PaneManagerContextEditor.SaveLine(68934));

          // Partial coverage scales the four unpacked fields. At or above this bound they are used
          // as extracted.
          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(68938))
          {
            new_red_second = (byte)((new_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68942)) >> PaneManagerContextEditor.SaveLine(68946));
            new_green_second = (byte)((new_green_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68950)) >> PaneManagerContextEditor.SaveLine(68954));
            new_blue_second = (byte)((new_blue_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68958)) >> PaneManagerContextEditor.SaveLine(68962));
            base_alpha_second = (byte)((base_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68966)) >> PaneManagerContextEditor.SaveLine(68970));
          }

          // The coverage-scaled base_alpha_second gates the pixel and weights the three colour
          // fields below.
          if (base_alpha_second > (uint)PaneManagerContextEditor.SaveLine(68974))
          {
            byte new_red_premultiplied_first = (byte)((new_red_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68978)) >> PaneManagerContextEditor.SaveLine(68982));
            byte new_green_premultiplied_first = (byte)((new_green_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68986)) >> PaneManagerContextEditor.SaveLine(68990));
            byte new_blue_premultiplied_first = (byte)((new_blue_second * base_alpha_second + PaneManagerContextEditor.SaveLine(68994)) >> PaneManagerContextEditor.SaveLine(68998));

            byte base_red_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69002) * i];
            byte base_green_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69006) * i + PaneManagerContextEditor.SaveLine(69010)];
            byte base_blue_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69014) * i + PaneManagerContextEditor.SaveLine(69018)];
            // The destination's last byte is its weight, and it is combined with base_alpha_second
            // to give the stored alpha.
            byte base_alpha_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69022) * i + PaneManagerContextEditor.SaveLine(69026)];

            byte base_red_premultiplied = (byte)((base_red_first * base_alpha_first + PaneManagerContextEditor.SaveLine(69030)) >> PaneManagerContextEditor.SaveLine(69034));
            byte base_green_premultiplied = (byte)((base_green_first * base_alpha_first + PaneManagerContextEditor.SaveLine(69038)) >> PaneManagerContextEditor.SaveLine(69042));
            byte base_blue_premultiplied = (byte)((base_blue_first * base_alpha_first + PaneManagerContextEditor.SaveLine(69046)) >> PaneManagerContextEditor.SaveLine(69050));

            base_red_first = (byte)(new_red_premultiplied_first + base_red_premultiplied - ((new_red_premultiplied_first * base_red_premultiplied + PaneManagerContextEditor.SaveLine(69054)) >> PaneManagerContextEditor.SaveLine(69058)));
            base_green_first = (byte)(new_green_premultiplied_first + base_green_premultiplied - ((new_green_premultiplied_first * base_green_premultiplied + PaneManagerContextEditor.SaveLine(69062)) >> PaneManagerContextEditor.SaveLine(69066)));
            base_blue_first = (byte)(new_blue_premultiplied_first + base_blue_premultiplied - ((new_blue_premultiplied_first * base_blue_premultiplied + PaneManagerContextEditor.SaveLine(69070)) >> PaneManagerContextEditor.SaveLine(69074)));
            base_alpha_first = (byte)(base_alpha_second + base_alpha_first - ((base_alpha_second * base_alpha_first + PaneManagerContextEditor.SaveLine(69078)) >> PaneManagerContextEditor.SaveLine(69082)));

            // The four results go back to the byte positions read above. Strides and offsets for
            // reads and writes come from separate SaveLine calls and must agree for the pixel to
            // be rewritten in place.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69086) * i] = base_red_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69090) * i + PaneManagerContextEditor.SaveLine(69094)] = base_green_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69098) * i + PaneManagerContextEditor.SaveLine(69102)] = base_blue_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69106) * i + PaneManagerContextEditor.SaveLine(69110)] = base_alpha_first;
          }
        }
      }
    }

    /// <summary>
    /// Opaque three-channel target. Destination alpha is never read or written. Instead each
    /// destination channel is weighted by one constant opacity, fetched once per call, so it is the
    /// same for every pixel of the run.
    /// </summary>
    internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      // The cast to byte means only the low eight bits of the returned value take part in the
      // weighting.
      byte opacity = (byte)PaneManagerContextEditor.SaveLine(69118);

      for (int i = PaneManagerContextEditor.SaveLine(69122); i < count; i += PaneManagerContextEditor.SaveLine(69310))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(69126))
        {
          byte new_red_second = src[srcOffset + PaneManagerContextEditor.SaveLine(69130) * i];
          byte new_green_second = src[srcOffset + PaneManagerContextEditor.SaveLine(69134) * i + PaneManagerContextEditor.SaveLine(69138)];
          byte new_blue_second = src[srcOffset + PaneManagerContextEditor.SaveLine(69142) * i + PaneManagerContextEditor.SaveLine(69146)];
          // The source keeps four bytes per pixel, the last used as the weight. The destination is
          // addressed with its own stride for three bytes; the strides come from separate SaveLine
          // calls and need not match.
          byte new_alpha_second = src[srcOffset + PaneManagerContextEditor.SaveLine(69150) * i + PaneManagerContextEditor.SaveLine(69154)];

          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(69158))
          {
            new_red_second = (byte)((new_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69162)) >> PaneManagerContextEditor.SaveLine(69166));
            new_green_second = (byte)((new_green_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69170)) >> PaneManagerContextEditor.SaveLine(69174));
            new_blue_second = (byte)((new_blue_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69178)) >> PaneManagerContextEditor.SaveLine(69182));
            new_alpha_second = (byte)((new_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69186)) >> PaneManagerContextEditor.SaveLine(69190));
          }

          // A source weight at or below the threshold skips the pixel, leaving all three
          // destination bytes as they were.
          if (new_alpha_second > (uint)PaneManagerContextEditor.SaveLine(69194))
          {
            byte new_red_premultiplied_first = (byte)((new_red_second * new_alpha_second + PaneManagerContextEditor.SaveLine(69198)) >> PaneManagerContextEditor.SaveLine(69202));
            byte new_green_premultiplied_first = (byte)((new_green_second * new_alpha_second + PaneManagerContextEditor.SaveLine(69206)) >> PaneManagerContextEditor.SaveLine(69210));
            byte new_blue_premultiplied_first = (byte)((new_blue_second * new_alpha_second + PaneManagerContextEditor.SaveLine(69214)) >> PaneManagerContextEditor.SaveLine(69218));

            byte base_red_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69222) * i];
            byte base_green_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69226) * i + PaneManagerContextEditor.SaveLine(69230)];
            byte base_blue_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69234) * i + PaneManagerContextEditor.SaveLine(69238)];

            // The destination channels are weighted by the constant opacity here, where the
            // four-channel overloads use destination alpha. The same combine then follows.
            byte new_red_temp = (byte)((base_red_first * opacity + PaneManagerContextEditor.SaveLine(69242)) >> PaneManagerContextEditor.SaveLine(69246));
            byte new_green_temp = (byte)((base_green_first * opacity + PaneManagerContextEditor.SaveLine(69250)) >> PaneManagerContextEditor.SaveLine(69254));
            byte new_blue_temp = (byte)((base_blue_first * opacity + PaneManagerContextEditor.SaveLine(69258)) >> PaneManagerContextEditor.SaveLine(69262));

            base_red_first = (byte)(new_red_premultiplied_first + new_red_temp - ((new_red_premultiplied_first * new_red_temp + PaneManagerContextEditor.SaveLine(69266)) >> PaneManagerContextEditor.SaveLine(69270)));
            base_green_first = (byte)(new_green_premultiplied_first + new_green_temp - ((new_green_premultiplied_first * new_green_temp + PaneManagerContextEditor.SaveLine(69274)) >> PaneManagerContextEditor.SaveLine(69278)));
            base_blue_first = (byte)(new_blue_premultiplied_first + new_blue_temp - ((new_blue_premultiplied_first * new_blue_temp + PaneManagerContextEditor.SaveLine(69282)) >> PaneManagerContextEditor.SaveLine(69286)));

            // Only three bytes per pixel are written, so any further byte inside a destination
            // pixel is left as it was.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69290) * i] = base_red_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69294) * i + PaneManagerContextEditor.SaveLine(69298)] = base_green_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69302) * i + PaneManagerContextEditor.SaveLine(69306)] = base_blue_first;
          }
        }
      }
    }

    /// <summary>
    /// Packed-colour form of the opaque blend. The three shifted fields land in new_red_second,
    /// new_green_second and new_blue_second, and the unshifted low field in new_alpha_second. The
    /// value in new_red_second gates the write and weights the other three, which are then paired
    /// in order with the destination bytes.
    /// </summary>
    internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte opacity = (byte)PaneManagerContextEditor.SaveLine(69314);

      for (int i = PaneManagerContextEditor.SaveLine(69318); i < count; i += PaneManagerContextEditor.SaveLine(69506))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(69322))
        {
          byte new_red_second = (byte)(color >> PaneManagerContextEditor.SaveLine(69326) & PaneManagerContextEditor.SaveLine(69330));
          byte new_green_second = (byte)(color >> PaneManagerContextEditor.SaveLine(69334) & PaneManagerContextEditor.SaveLine(69338));
          byte new_blue_second = (byte)(color >> PaneManagerContextEditor.SaveLine(69342) & PaneManagerContextEditor.SaveLine(69346));
          byte new_alpha_second = (byte)(color & PaneManagerContextEditor.SaveLine(69350));

          // All four extracted values are scaled by partial coverage. Statement order does not
          // matter here, because each line uses only its own variable and the mask.
          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(69354))
          {
            new_green_second = (byte)((new_green_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69358)) >> PaneManagerContextEditor.SaveLine(69362));
            new_blue_second = (byte)((new_blue_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69366)) >> PaneManagerContextEditor.SaveLine(69370));
            new_alpha_second = (byte)((new_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69374)) >> PaneManagerContextEditor.SaveLine(69378));
            new_red_second = (byte)((new_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69382)) >> PaneManagerContextEditor.SaveLine(69386));
          }

          // The gate tests new_red_second, the value that weights the other three bytes below. At
          // or under the threshold the pixel is skipped.
          if (new_red_second > (uint)PaneManagerContextEditor.SaveLine(69390))
          {
            // new_green_second pairs with the destination byte at the pixel start, new_blue_second
            // with the next, and new_alpha_second with the last of the three.
            byte new_red_premultiplied_first = (byte)((new_green_second * new_red_second + PaneManagerContextEditor.SaveLine(69394)) >> PaneManagerContextEditor.SaveLine(69398));
            byte new_green_premultiplied_first = (byte)((new_blue_second * new_red_second + PaneManagerContextEditor.SaveLine(69402)) >> PaneManagerContextEditor.SaveLine(69406));
            byte new_blue_premultiplied_first = (byte)((new_alpha_second * new_red_second + PaneManagerContextEditor.SaveLine(69410)) >> PaneManagerContextEditor.SaveLine(69414));

            byte base_red_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69418) * i];
            byte base_green_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69422) * i + PaneManagerContextEditor.SaveLine(69426)];
            byte base_blue_first = dst[dstOffset + PaneManagerContextEditor.SaveLine(69430) * i + PaneManagerContextEditor.SaveLine(69434)];

            // Destination bytes are weighted by the per-call opacity, exactly as in the array form
            // of this blend.
            byte new_red_temp = (byte)((base_red_first * opacity + PaneManagerContextEditor.SaveLine(69438)) >> PaneManagerContextEditor.SaveLine(69442));
            byte new_green_temp = (byte)((base_green_first * opacity + PaneManagerContextEditor.SaveLine(69446)) >> PaneManagerContextEditor.SaveLine(69450));
            byte new_blue_temp = (byte)((base_blue_first * opacity + PaneManagerContextEditor.SaveLine(69454)) >> PaneManagerContextEditor.SaveLine(69458));

            base_red_first = (byte)(new_red_premultiplied_first + new_red_temp - ((new_red_premultiplied_first * new_red_temp + PaneManagerContextEditor.SaveLine(69462)) >> PaneManagerContextEditor.SaveLine(69466)));
            base_green_first = (byte)(new_green_premultiplied_first + new_green_temp - ((new_green_premultiplied_first * new_green_temp + PaneManagerContextEditor.SaveLine(69470)) >> PaneManagerContextEditor.SaveLine(69474)));
            base_blue_first = (byte)(new_blue_premultiplied_first + new_blue_temp - ((new_blue_premultiplied_first * new_blue_temp + PaneManagerContextEditor.SaveLine(69478)) >> PaneManagerContextEditor.SaveLine(69482)));

            // Three bytes are written back, and the incoming weight in new_red_second is not
            // stored anywhere.
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69486) * i] = base_red_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69490) * i + PaneManagerContextEditor.SaveLine(69494)] = base_green_first;
            dst[dstOffset + PaneManagerContextEditor.SaveLine(69498) * i + PaneManagerContextEditor.SaveLine(69502)] = base_blue_first;
          }
        }
      }
    }

    /// <summary>
    /// Single-channel target with one destination byte per pixel at dstOffset + i. The source has
    /// two bytes per pixel at a SaveLine stride: a value and then a weight. The destination is
    /// weighted by the constant opacity, and only that one byte is rewritten.
    /// </summary>
    internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte opacity = (byte)PaneManagerContextEditor.SaveLine(69510);

      for (int i = PaneManagerContextEditor.SaveLine(69514); i < count; i += PaneManagerContextEditor.SaveLine(69582))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(69518))
        {
          byte incoming_red_second = src[srcOffset + PaneManagerContextEditor.SaveLine(69522) * i];
          byte incoming_alpha_second = src[srcOffset + PaneManagerContextEditor.SaveLine(69526) * i + PaneManagerContextEditor.SaveLine(69530)];

          // Partial coverage scales both the value and its weight, so the value ends up weighted
          // by coverage twice once it is multiplied by the scaled weight below.
          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(69534))
          {
            incoming_red_second = (byte)((incoming_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69538)) >> PaneManagerContextEditor.SaveLine(69542));
            incoming_alpha_second = (byte)((incoming_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69546)) >> PaneManagerContextEditor.SaveLine(69550));
          }

          // A scaled weight at or below the threshold skips the pixel and leaves the destination
          // byte unchanged.
          if (incoming_alpha_second > (uint)PaneManagerContextEditor.SaveLine(69554))
          {
            byte new_red_premultiplied = (byte)((incoming_red_second * incoming_alpha_second + PaneManagerContextEditor.SaveLine(69558)) >> PaneManagerContextEditor.SaveLine(69562));

            byte base_alpha_first = dst[dstOffset + i];

            byte new_red_temp = (byte)((base_alpha_first * opacity + PaneManagerContextEditor.SaveLine(69566)) >> PaneManagerContextEditor.SaveLine(69570));
            // Same combine on one channel: the weighted incoming value plus the opacity-weighted
            // destination, minus their rescaled product. The (byte) cast keeps the low eight bits.
            base_alpha_first = (byte)(new_red_premultiplied + new_red_temp - ((new_red_premultiplied * new_red_temp + PaneManagerContextEditor.SaveLine(69574)) >> PaneManagerContextEditor.SaveLine(69578)));
            dst[dstOffset + i] = base_alpha_first;
          }
        }
      }
    }

    /// <summary>
    /// Packed-colour single-channel form. The shifted field lands in incoming_red_second and the
    /// low field in incoming_alpha_second. incoming_red_second gates the write and multiplies
    /// incoming_alpha_second, so the low field is the value that reaches the destination.
    /// </summary>
    internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte opacity = (byte)PaneManagerContextEditor.SaveLine(69586);

      for (int i = PaneManagerContextEditor.SaveLine(69590); i < count; i += PaneManagerContextEditor.SaveLine(69658))
      {
        if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(69594))
        {
          byte incoming_red_second = (byte)(color >> PaneManagerContextEditor.SaveLine(69598) & PaneManagerContextEditor.SaveLine(69602));
          byte incoming_alpha_second = (byte)(color & PaneManagerContextEditor.SaveLine(69606));

          // Both fields are scaled by partial coverage before the gate, so low coverage can push
          // incoming_red_second to the threshold and skip the pixel.
          if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(69610))
          {
            incoming_alpha_second = (byte)((incoming_alpha_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69614)) >> PaneManagerContextEditor.SaveLine(69618));
            incoming_red_second = (byte)((incoming_red_second * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(69622)) >> PaneManagerContextEditor.SaveLine(69626));
          }

          if (incoming_red_second > (uint)PaneManagerContextEditor.SaveLine(69630))
          {
            byte new_red_premultiplied = (byte)((incoming_alpha_second * incoming_red_second + PaneManagerContextEditor.SaveLine(69634)) >> PaneManagerContextEditor.SaveLine(69638));

            byte base_alpha_first = dst[dstOffset + i];

            // The destination byte is weighted by the per-call opacity and then combined with the
            // weighted incoming value. The single result byte overwrites the old one.
            byte new_red_temp = (byte)((base_alpha_first * opacity + PaneManagerContextEditor.SaveLine(69642)) >> PaneManagerContextEditor.SaveLine(69646));
            base_alpha_first = (byte)(new_red_premultiplied + new_red_temp - ((new_red_premultiplied * new_red_temp + PaneManagerContextEditor.SaveLine(69650)) >> PaneManagerContextEditor.SaveLine(69654)));
            dst[dstOffset + i] = base_alpha_first;
          }
        }
      }
    }
  }
}
