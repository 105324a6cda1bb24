/*
 * Blends a colour into pixel buffers in place, one pixel at a time, with a per-pixel mask byte
 * scaling the colour's alpha. Each method has two overloads: one takes a separate colour per pixel
 * from an array, the other uses one packed colour for every pixel. TestDrive works on packed
 * 32-bit ints or four-byte pixels with alpha, OpenXmlFile on three-byte pixels without alpha,
 * InsertForm on one grey byte, and LoadTextFile on grey plus alpha bytes. Every method follows the
 * same steps: scale the colour alpha by the mask, premultiply both colours, keep the larger cross
 * product plus the uncovered parts, and merge alphas where the layout has them. The offsets
 * wrapper, clrindex and index give the first pixel in data, colors and mask, and size is the pixel
 * count.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields, and each method reads and writes only the arrays passed to it, so calls
    /// need no set order.
    /// </summary>
    class ProcessProvider : TeltanexService
	{
		public ProcessProvider()
		{
		}

		/// <summary>
		/// Per-pixel colours come from colors as packed ints, with alpha in the top byte and red,
		/// green, blue below it, and data uses the same packing and is overwritten. The counter p
		/// indexes data, colors and mask alike, so each needs size entries past its own offset.
		/// </summary>
		override internal void TestDrive (
  int[] data, int wrapper, int size, int[] colors, int clrindex, byte[] mask, int index)
  {
    // The narrowing casts to byte truncate here without throwing, even when the build turns on
    // overflow checking.
    unchecked
    {
      byte sa, sr, sg, sb;
      byte mr, mg, mb;
      byte ta, tr, tg, tb;
      byte nr, ng, nb;
      byte rm, rn;

      for (int p = 0; p < size; p++)
      {

        // A zero mask leaves the data pixel exactly as it was.
        if (mask [index + p] == 0)
          continue; // skip mask == 0 => result = source

        // target color
        ta = (byte)((colors [clrindex + p] >> 24) & 0xff);
        // On a negative int, >> fills the top with ones, and the & 0xff removes them: for example
        // 0xFF102030 gives ta 255 and tr 0x10.
        tr = (byte)((colors [clrindex + p] >> 16) & 0xff);
        tg = (byte)((colors [clrindex + p] >> 8) & 0xff);
        tb = (byte)((colors [clrindex + p] >> 0) & 0xff);

        // premultiply target color alpha by mask value
        if (mask [index + p] < 255) // skip 255 => mask = 255 = mask * 255
  ta = (byte)(((ta * mask [index + p]) + 255) >> 8);

        // Once the mask has scaled alpha down to zero, the colour adds nothing, so the pixel is
        // left unchanged.
        if (ta == 0)
          continue; // skip alpha == 0 => result == source

        // (x * a + 255) >> 8 rounds x * a / 255 without a division: tr 100 with ta 128 gives 13055
        // >> 8 = 50, and 255 with 255 stays 255.
        mr = (byte)((tr * ta + 255) >> 8);
        mg = (byte)((tg * ta + 255) >> 8);
        mb = (byte)((tb * ta + 255) >> 8);

        // source color
        sa = (byte)((data [wrapper + p] >> 24) & 0xff);
        sr = (byte)((data [wrapper + p] >> 16) & 0xff);
        sg = (byte)((data [wrapper + p] >> 8) & 0xff);
        sb = (byte)((data [wrapper + p] >> 0) & 0xff);

        // premultiplied source color

        nr = (byte)((sr * sa + 255) >> 8);
        ng = (byte)((sg * sa + 255) >> 8);
        nb = (byte)((sb * sa + 255) >> 8);

        // rm and rn are the parts that each colour's alpha leaves uncovered. Each channel then
        // takes the larger of target-times-source-alpha and source-times-target-alpha, and adds
        // each premultiplied colour weighted by the other's uncovered part. Where the other side
        // is opaque, that added term is zero.
        rm = (byte)(255 - sa);
        rn = (byte)(255 - ta);

        // blending

        sr = (byte) ((Math.Max (mr * sa, nr * ta) + mr * rm + nr * rn + 255) >> 8);
        sg = (byte) ((Math.Max (mg * sa, ng * ta) + mg * rm + ng * rn + 255) >> 8);
        sb = (byte) ((Math.Max (mb * sa, nb * ta) + mb * rm + nb * rn + 255) >> 8);

        // Merges the alphas as ta + sa - ta*sa/255: ta 128 with sa 128 gives 256 - 64 = 192, and
        // the result is 255 whenever either side is 255.
        sa = (byte)(ta + sa - ((ta * sa + 255) >> 8));

        // returns result
        data [wrapper + p] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
      }
    }
  }

		/// <summary>
		/// One packed colour serves every pixel, so red, green and blue are unpacked once before
		/// the loop.
		/// </summary>
		override internal void TestDrive (
  int[] data, int wrapper, int size, int color, byte[] mask, int index)
  {
    unchecked
    {
      byte sa, sr, sg, sb;
      byte mr, mg, mb;
      byte ta, tr, tg, tb;
      byte nr, ng, nb;
      byte rm, rn;

      // target color
      tr = (byte)((color >> 16) & 0xff);
      tg = (byte)((color >> 8) & 0xff);
      tb = (byte)((color >> 0) & 0xff);

      for (int p = 0; p < size; p++)
      {
        // ta is read from color again for each pixel because the mask scaling overwrites it.
        // Unpacking it once with the other channels would let one pixel's mask carry over to the
        // next.
        if (mask [index + p] == 0)
          continue; // skip mask == 0 => result = source

        // target alpha
        ta = (byte)((color >> 24) & 0xff);

        // premultiply target color alpha by mask value
      if (mask [index + p] < 255) // skip 255 => mask = 255 = mask * 255
        ta = (byte)(((ta * mask [index + p]) + 255) >> 8);

        if (ta == 0)
          continue; // skip alpha == 0 => result == source

        mr = (byte)((tr * ta + 255) >> 8);
        mg = (byte)((tg * ta + 255) >> 8);
        mb = (byte)((tb * ta + 255) >> 8);

        // source color
        sa = (byte)((data [wrapper + p] >> 24) & 0xff);
        sr = (byte)((data [wrapper + p] >> 16) & 0xff);
        sg = (byte)((data [wrapper + p] >> 8) & 0xff);
        sb = (byte)((data [wrapper + p] >> 0) & 0xff);

        // premultiplied source color

        nr = (byte)((sr * sa + 255) >> 8);
        ng = (byte)((sg * sa + 255) >> 8);
        nb = (byte)((sb * sa + 255) >> 8);


        rm = (byte)(255 - sa);
        rn = (byte)(255 - ta);

        // blending

        sr = (byte) ((Math.Max (mr * sa, nr * ta) + mr * rm + nr * rn + 255) >> 8);
        sg = (byte) ((Math.Max (mg * sa, ng * ta) + mg * rm + ng * rn + 255) >> 8);
        sb = (byte) ((Math.Max (mb * sa, nb * ta) + mb * rm + nb * rn + 255) >> 8);

        sa = (byte)(ta + sa - ((ta * sa + 255) >> 8));

        // returns result
        data [wrapper + p] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
      }
    }
  }

		/// <summary>
		/// colors and data both hold four bytes per pixel, at offsets 4*p from their start, in the
		/// order blue, red, green, alpha. The result goes back into data in that same order.
		/// </summary>
		override internal void TestDrive (
  byte[] data, int wrapper, int size, byte[] colors, int clrindex, byte[] mask, int index)
  {
    unchecked
    {
      byte sa, sr, sg, sb;
      byte mr, mg, mb;
      byte ta, tr, tg, tb;
      byte nr, ng, nb;
      byte rm, rn;

      for (int p = 0; p < size; p++)
      {

        if (mask [index + p] == 0)
          continue; // skip mask == 0 => result = source

        // target color
      tb = colors [clrindex + (4 * p) + 0];
      // The colour's bytes are read as blue at 0, red at 1, green at 2 and alpha at 3.
      tr = colors [clrindex + (4 * p) + 1];
      tg = colors [clrindex + (4 * p) + 2];
      ta = colors [clrindex + (4 * p) + 3];

        // premultiply target color alpha by mask value
        if (mask [index + p] < 255) // skip 255 => mask = 255 = mask * 255
  ta = (byte)(((ta * mask [index + p]) + 255) >> 8);

        if (ta == 0)
          continue; // skip alpha == 0 => result == source

        mr = (byte)((tr * ta + 255) >> 8);
        mg = (byte)((tg * ta + 255) >> 8);
        mb = (byte)((tb * ta + 255) >> 8);

        // source color
        sb = data [wrapper + (4 * p) + 0];
        // The source uses the same byte order as the colours, so each channel lines up.
        sr = data [wrapper + (4 * p) + 1];
        sg = data [wrapper + (4 * p) + 2];
        sa = data [wrapper + (4 * p) + 3];


        // premultiplied source color

        nr = (byte)((sr * sa + 255) >> 8);
        ng = (byte)((sg * sa + 255) >> 8);
        nb = (byte)((sb * sa + 255) >> 8);


        rm = (byte)(255 - sa);
        rn = (byte)(255 - ta);

        // blending

        sr = (byte) ((Math.Max (mr * sa, nr * ta) + mr * rm + nr * rn + 255) >> 8);
        sg = (byte) ((Math.Max (mg * sa, ng * ta) + mg * rm + ng * rn + 255) >> 8);
        sb = (byte) ((Math.Max (mb * sa, nb * ta) + mb * rm + nb * rn + 255) >> 8);

        sa = (byte)(ta + sa - ((ta * sa + 255) >> 8));

        // returns result
      data [wrapper + (4 * p) + 0] = sb;
      // The result is written back at the offsets it was read from, so the pixel keeps its byte
      // order.
      data [wrapper + (4 * p) + 1] = sr;
      data [wrapper + (4 * p) + 2] = sg;
      data [wrapper + (4 * p) + 3] = sa;
      }
    }
  }

		/// <summary>
		/// The colour is a packed int as in the int overloads, but data is read as red, green,
		/// blue, alpha at offsets 0 to 3. This is a different byte order from the per-pixel byte
		/// overload above.
		/// </summary>
		override internal void TestDrive (
  byte[] data, int wrapper, int size, int color, byte[] mask, int index)
  {
    unchecked
    {
      byte sa, sr, sg, sb;
      byte mr, mg, mb;
      byte ta, tr, tg, tb;
      byte nr, ng, nb;
      byte rm, rn;

      // target color
      tr = (byte)((color >> 16) & 0xff);
      tg = (byte)((color >> 8) & 0xff);
      tb = (byte)((color >> 0) & 0xff);

      for (int p = 0; p < size; p++)
      {
        // A zero mask skips the pixel before ta is read again.
        if (mask [index + p] == 0)
          continue; // skip mask == 0 => result = source

      // target alpha
      ta = (byte)((color >> 24) & 0xff);

      // premultiply target color alpha by mask value
      if (mask [index + p] < 255) // skip 255 => mask = 255 = mask * 255
        ta = (byte)(((ta * mask [index + p]) + 255) >> 8);


        if (ta == 0)
          continue; // skip alpha == 0 => result == source

        mr = (byte)((tr * ta + 255) >> 8);
        mg = (byte)((tg * ta + 255) >> 8);
        mb = (byte)((tb * ta + 255) >> 8);

        // source color
        sr = data [wrapper + (4 * p) + 0];
        sg = data [wrapper + (4 * p) + 1];
        sb = data [wrapper + (4 * p) + 2];
        sa = data [wrapper + (4 * p) + 3];

        // premultiplied source color

        nr = (byte)((sr * sa + 255) >> 8);
        ng = (byte)((sg * sa + 255) >> 8);
        nb = (byte)((sb * sa + 255) >> 8);


        rm = (byte)(255 - sa);
        rn = (byte)(255 - ta);

        // blending

        sr = (byte) ((Math.Max (mr * sa, nr * ta) + mr * rm + nr * rn + 255) >> 8);
        sg = (byte) ((Math.Max (mg * sa, ng * ta) + mg * rm + ng * rn + 255) >> 8);
        sb = (byte) ((Math.Max (mb * sa, nb * ta) + mb * rm + nb * rn + 255) >> 8);

        sa = (byte)(ta + sa - ((ta * sa + 255) >> 8));

        // returns result
      data [wrapper + (4 * p) + 0] = sr;
      data [wrapper + (4 * p) + 1] = sg;
      data [wrapper + (4 * p) + 2] = sb;
      data [wrapper + (4 * p) + 3] = sa;
      }
    }
  }

		/// <summary>
		/// colors holds four bytes per pixel in blue, red, green, alpha order, while data holds
		/// three bytes per pixel, blue, red, green, at offsets 3*p. data has no alpha byte, so the
		/// source counts as opaque and no alpha is written.
		/// </summary>
		override internal void OpenXmlFile (byte[] data, int wrapper, int size, byte[] colors, int clrindex, byte[] mask, int index)
  {
    byte sr, sg, sb, sa;
    byte mr, mg, mb;
    byte tb, tr, tg, ta;
    byte nr, ng, nb;
    byte rm, rn;

    byte c255 = 255;

      for (int p = 0; p < size; p++)
      {
        if (mask[index + p] == 0)
          continue; // skip mask == 0 => result = source

        // target color
      tb = colors [clrindex + (4 * p) + 0];
      tr = colors [clrindex + (4 * p) + 1];
      tg = colors [clrindex + (4 * p) + 2];
      // Only the colour side has an alpha byte, and the mask scales it.
      ta = colors [clrindex + (4 * p) + 3];

      // premultiply target color alpha by mask value
      if (mask [index + p] < 255) // skip 255 => mask = 255 = mask * 255
        ta = (byte)(((ta * mask [index + p]) + 255) >> 8);

        if (ta == 0)
          continue; // skip alpha == 0 => result == source

        mr = (byte)((tr * ta + 255) >> 8);
        mg = (byte)((tg * ta + 255) >> 8);
        mb = (byte)((tb * ta + 255) >> 8);

        // source color
      sb = data [wrapper + (3 * p) + 0];
      sr = data [wrapper + (3 * p) + 1];
      sg = data [wrapper + (3 * p) + 2];
        // With sa fixed at 255, nr equals sr (for 100: 25755 >> 8 = 100) and rm is 0, so the term
        // weighted by rm drops out.
        sa = c255;


        // premultiplied source color

        nr = (byte)((sr * sa + 255) >> 8);
        ng = (byte)((sg * sa + 255) >> 8);
        nb = (byte)((sb * sa + 255) >> 8);


        rm = (byte)(255 - sa);
        rn = (byte)(255 - ta);

        // blending

        sr = (byte) ((Math.Max (mr * sa, nr * ta) + mr * rm + nr * rn + 255) >> 8);
        // Example with an opaque source: mr 200, nr 100 and ta 255 give (max(51000, 25500) + 0 + 0
        // + 255) >> 8 = 200, so the lighter channel wins.
        sg = (byte) ((Math.Max (mg * sa, ng * ta) + mg * rm + ng * rn + 255) >> 8);
        sb = (byte) ((Math.Max (mb * sa, nb * ta) + mb * rm + nb * rn + 255) >> 8);

        // returns result
      data [wrapper + (3 * p) + 0] = sb;
      data [wrapper + (3 * p) + 1] = sr;
      data [wrapper + (3 * p) + 2] = sg;
      }
  }

		/// <summary>
		/// data holds three bytes per pixel here in red, green, blue order, and the packed colour's
		/// top byte gives its alpha.
		/// </summary>
		override internal void OpenXmlFile (byte[] data, int wrapper, int size, int color, byte[] mask, int index)
  {
    byte sr, sg, sb, sa;
    byte mr, mg, mb;
    byte tb, tr, tg, ta;
    byte nr, ng, nb;
    byte rm, rn;

    byte c255 = 255;

    // target color
    tr = (byte) ((color >> 16) & 0xff);
    tg = (byte) ((color >>  8) & 0xff);
    tb = (byte) ((color >>  0) & 0xff);

      for (int p = 0; p < size; p++)
      {
        if (mask[index + p] == 0)
          continue; // skip mask == 0 => result = source

      // target alpha
      ta = (byte) ((color >> 24) & 0xff);

      // premultiply target color alpha by mask value
      if (mask [index + p] < 255) // skip 255 => mask = 255 = mask * 255
        ta = (byte)(((ta * mask [index + p]) + 255) >> 8);

        if (ta == 0)
          continue; // skip alpha == 0 => result == source

        // The colour channels are premultiplied by the alpha after the mask has scaled it.
        mr = (byte)((tr * ta + 255) >> 8);
        mg = (byte)((tg * ta + 255) >> 8);
        mb = (byte)((tb * ta + 255) >> 8);

        // source color
        sr = data[wrapper + (3 * p)];
        sg = data[wrapper + (3 * p) + 1];
        sb = data[wrapper + (3 * p) + 2];
        sa = c255;


        // premultiplied source color

        nr = (byte)((sr * sa + 255) >> 8);
        ng = (byte)((sg * sa + 255) >> 8);
        nb = (byte)((sb * sa + 255) >> 8);


        rm = (byte)(255 - sa);
        rn = (byte)(255 - ta);

        // blending

        sr = (byte) ((Math.Max (mr * sa, nr * ta) + mr * rm + nr * rn + 255) >> 8);
        sg = (byte) ((Math.Max (mg * sa, ng * ta) + mg * rm + ng * rn + 255) >> 8);
        sb = (byte) ((Math.Max (mb * sa, nb * ta) + mb * rm + nb * rn + 255) >> 8);

      // returns result
      data [wrapper + (3 * p) + 0] = sr;
      data [wrapper + (3 * p) + 1] = sg;
      data [wrapper + (3 * p) + 2] = sb;
      }
  }

		/// <summary>
		/// data holds one grey byte per pixel, and colors holds two bytes per pixel: grey at 2*i,
		/// then alpha. The source counts as opaque, since sa is fixed at 255.
		/// </summary>
		override internal void  InsertForm(byte[]  data, int wrapper, int size, byte[] colors, int clrindex, byte[] mask, int index)
		{
			byte sa = 255;
			byte sb, ma, tb, ta;
			byte nb;
			byte rm;
			byte rn;

			int i = 0;
			for (; i < size; i++)
			{
				if (mask[index + i] == 0)
					continue; // skip mask == 0 => result = source

				// target color
				tb = colors[clrindex + (2 * i)];
				ta = colors[clrindex + (2 * i) + 1];

				// premultiply target color alpha by mask value
				if (mask[index + i] < 255)
					ta = (byte)(((ta * mask[index + i]) + 255) >> 8);

				if (ta == 0)
					continue; // skip alpha == 0 => result == source

				// ma is the grey value premultiplied by the masked alpha.
				ma = (byte)((tb * ta + 255) >> 8);

				// source color
				sb = data[wrapper + i];

				// premultiplied source color
				nb = (byte)((sb * sa + 255) >> 8);

				// rm is always 0 because sa never changes. For example, tb 200 at full alpha over
				// sb 100 gives (max(200*255, 100*255) + 255) >> 8 = 200.
				rm = (byte)(255 - sa);
				rn = (byte)(255 - ta);

				// blending
				sb = (byte)((Math.Max(ma * sa, nb * ta) + ma * rm + nb * rn + 255) >> 8);

				// returns result
				data[wrapper + i] = sb;
			}
		}

		/// <summary>
		/// The packed colour keeps grey in its low byte and alpha in the next byte up, so shifts of
		/// 0 and 8 are used here, not 24.
		/// </summary>
		override internal void  InsertForm(byte[]  data, int wrapper, int size, int color, byte[] mask, int index)
		{
			byte sa = 255;
			byte sb, ma, tb, ta;
			byte nb;
			byte rm;
			byte rn;

			// target color
			tb = (byte)((color >> 0) & 0xff);

			int i = 0;
			for (; i < size; i++)
			{
				if (mask[index + i] == 0)
					continue; // skip mask == 0 => result = source

				// target alpha
				ta = (byte)((color >> 8) & 0xff);

				// premultiply target color alpha by mask value
				if (mask[index + i] < 255)
					ta = (byte)(((ta * mask[index + i]) + 255) >> 8);

				if (ta == 0)
					continue; // skip alpha == 0 => result == source

				ma = (byte)((tb * ta + 255) >> 8);

				// source color
				sb = data[wrapper + i];

				// premultiplied source color
				nb = (byte)((sb * sa + 255) >> 8);

				rm = (byte)(255 - sa);
				rn = (byte)(255 - ta);

				// blending
				sb = (byte)((Math.Max(ma * sa, nb * ta) + ma * rm + nb * rn + 255) >> 8);

				// returns result
				data[wrapper + i] = sb;
			}
		}

		/// <summary>
		/// data and colors both hold two bytes per pixel, grey then alpha, so the source alpha
		/// comes from data rather than being fixed.
		/// </summary>
		override internal void  LoadTextFile(byte[]  data, int wrapper, int size, byte[] colors, int clrindex, byte[] mask, int index)
		{
			byte sa, sb, ma, tb, ta;
			byte nb;
			byte rm, rn;

			int i = 0;
			for (; i < size; i++)
			{
				if (mask[index + i] == 0)
					continue; // skip mask == 0 => result = source

				// target color
				tb = colors[clrindex + (2 * i)];
				ta = colors[clrindex + (2 * i) + 1];

				// premultiply target color alpha by mask value
				if (mask[index + i] < 255) // skip 255 => mask = 255 = mask * 255
					ta = (byte)(((ta * mask[index + i]) + 255) >> 8);

				if (ta == 0)
					continue; // skip alpha == 0 => result == source

				// Gives the same rounding as tb * ta, since the product does not depend on the
				// order of the operands.
				ma = (byte)((ta * tb + 255) >> 8);

				// source color
				sb = data[wrapper + (2 * i)];
				sa = data[wrapper + (2 * i) + 1];

				// premultiplied source color

				nb = (byte)((sb * sa + 255) >> 8);

				// A transparent source (sa 0) makes nb 0 and rm 255, so the result is just ma, the
				// premultiplied colour.
				rm = (byte)(255 - sa);
				rn = (byte)(255 - ta);

				// blending

				sb = (byte)((Math.Max(ma * sa, nb * ta) + ma * rm + nb * rn + 255) >> 8);

				// The grey-plus-alpha result is merged the same way as the four-channel layouts:
				// sa 0 with ta 100 gives 100.
				sa = (byte)(ta + sa - ((ta * sa + 255) >> 8));

				// returns result
				data[wrapper + (2 * i)] = sb;
				data[wrapper + (2 * i) + 1] = sa;
			}
		}

		/// <summary>
		/// Grey comes from the low byte of color and alpha from the next byte, and data uses the
		/// grey-then-alpha pair layout.
		/// </summary>
		override internal void  LoadTextFile(byte[]  data, int wrapper, int size, int color, byte[] mask, int index)
		{
			byte sa, sb, ma, tb, ta;
			byte nb;
			byte rm, rn;

			// target color
			tb = (byte)((color >> 0) & 0xff);

			int i = 0;
			for (; i < size; i++)
			{
				if (mask[index + i] == 0)
					continue; // skip mask == 0 => result = source

				// target alpha
				ta = (byte)((color >> 8) & 0xff);

				// premultiply target color alpha by mask value
				if (mask[index + i] < 255) // skip 255 => mask = 255 = mask * 255
					ta = (byte)(((ta * mask[index + i]) + 255) >> 8);

				if (ta == 0)
					continue; // skip alpha == 0 => result == source

				// ma is computed again for each pixel because ta changes with the mask.
				ma = (byte)((ta * tb + 255) >> 8);

				// source color
				sb = data[wrapper + (2 * i)];
				sa = data[wrapper + (2 * i) + 1];

				// premultiplied source color

				nb = (byte)((sb * sa + 255) >> 8);

				rm = (byte)(255 - sa);
				rn = (byte)(255 - ta);

				// blending

				sb = (byte)((Math.Max(ma * sa, nb * ta) + ma * rm + nb * rn + 255) >> 8);

				// Writing alpha back matters for later calls on the same pixel, since they read it
				// as sa.
				sa = (byte)(ta + sa - ((ta * sa + 255) >> 8));

				// returns result
				data[wrapper + (2 * i)] = sb;
				data[wrapper + (2 * i) + 1] = sa;
			}
		}
	}
}
