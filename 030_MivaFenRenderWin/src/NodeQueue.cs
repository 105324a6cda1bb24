/*
 * Blends a mask colour onto runs of pixels in place with a screen-style formula, m + s - m*s on
 * premultiplied values, so each channel ends at least as large as the larger input. It overrides
 * SplitReference, IncreaseXmlFile and DeployAspect with the same layouts and the same two forms as
 * ControlResolver: a per-pixel mask array or one packed maskPixel. Unlike there, coverage scales
 * the mask colour channels as well as the alpha, and a transparent destination gets no special
 * case. Results are also stored without dividing by the new alpha.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Declares no fields; every override works only on its arguments and writes into the
	/// destination array.
	/// </summary>
	internal class NodeQueue : TemplateScope
	{
		public NodeQueue() : base()
		{
		}

        /// <summary>
        /// Packed ARGB destination and mask arrays with one int per pixel, indexed in step with the
        /// coverage bytes, each from its own offset.
        /// </summary>
        internal override void SplitReference(int[] srcPixels, int srcOffset, int length, int[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[alphaOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixels[maskOffset + i] >> 24) & 0xff);
                byte mr = (byte)((maskPixels[maskOffset + i] >> 16) & 0xff);
                byte mg = (byte)((maskPixels[maskOffset + i] >> 8) & 0xff);
                byte mb = (byte)((maskPixels[maskOffset + i]) & 0xff);
                // Coverage scales all four mask channels. Example: coverage 128 on an opaque white
                // mask gives mr and ma of 128, then mra = (128*128+255)>>8 = 64, so coverage
                // lowers the colour through both steps.
                if (mask[alphaOffset + i] < 255)
                {
                    mr = (byte)((mr * mask[alphaOffset + i] + 255) >> 8);
                    mg = (byte)((mg * mask[alphaOffset + i] + 255) >> 8);
                    mb = (byte)((mb * mask[alphaOffset + i] + 255) >> 8);
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                // A mask alpha that rounds down to zero leaves the pixel as it was.
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte a = (byte)((srcPixels[srcOffset + i] >> 24) & 0xff);
                byte r = (byte)((srcPixels[srcOffset + i] >> 16) & 0xff);
                byte g = (byte)((srcPixels[srcOffset + i] >> 8) & 0xff);
                byte b = (byte)((srcPixels[srcOffset + i]) & 0xff);
                // In this order, sa, sr and sg hold destination red, green and blue premultiplied
                // by a, despite their names.
                byte sa = (byte)((r * a + 255) >> 8);
                byte sr = (byte)((g * a + 255) >> 8);
                byte sg = (byte)((b * a + 255) >> 8);
                // Screen per channel: with mra 128 and sa 128 the result is 128 + 128 - 64 = 192.
                // When the destination alpha is 0, every s term is 0 and the channel becomes mra.
                r = (byte)(mra + sa - ((mra * sa + 255) >> 8));
                g = (byte)(mga + sr - ((mga * sr + 255) >> 8));
                b = (byte)(mba + sg - ((mba * sg + 255) >> 8));
                // Alpha union; the subtracted term never exceeds the smaller input, so alpha never
                // drops below either one.
                a = (byte)(ma + a - ((a * ma + 255) >> 8));
                // Channels are packed as computed, still multiplied by alpha; shifts are not
                // overflow-checked, so a high alpha yields a negative int with the right bits.
                srcPixels[srcOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// Single-colour form: all four channels of maskPixel are unpacked inside the loop, because
        /// coverage overwrites them for the current pixel and the next pixel needs the unscaled
        /// values.
        /// </summary>
        internal override void SplitReference(int[] srcPixels, int srcOffset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixel >> 24) & 0xff);
                byte mr = (byte)((maskPixel >> 16) & 0xff);
                byte mg = (byte)((maskPixel >> 8) & 0xff);
                byte mb = (byte)((maskPixel) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
                    mr = (byte)((mr * mask[maskOffset + i] + 255) >> 8);
                    mg = (byte)((mg * mask[maskOffset + i] + 255) >> 8);
                    mb = (byte)((mb * mask[maskOffset + i] + 255) >> 8);
                    ma = (byte)((ma * mask[maskOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte a = (byte)((srcPixels[srcOffset + i] >> 24) & 0xff);
                byte r = (byte)((srcPixels[srcOffset + i] >> 16) & 0xff);
                byte g = (byte)((srcPixels[srcOffset + i] >> 8) & 0xff);
                byte b = (byte)((srcPixels[srcOffset + i]) & 0xff);
                byte sa = (byte)((r * a + 255) >> 8);
                byte sr = (byte)((g * a + 255) >> 8);
                byte sg = (byte)((b * a + 255) >> 8);
                r = (byte)(mra + sa - ((mra * sa + 255) >> 8));
                g = (byte)(mga + sr - ((mga * sr + 255) >> 8));
                b = (byte)(mba + sg - ((mba * sg + 255) >> 8));
                a = (byte)(ma + a - ((a * ma + 255) >> 8));
                srcPixels[srcOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// RGBA byte layout with four bytes per pixel from each offset, R at +0 through A at +3;
        /// coverage stays one byte per pixel.
        /// </summary>
        internal override void SplitReference(byte[] srcPixels, int srcOffset, int length, byte[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[alphaOffset + i] == 0)
                    continue;
                byte ma = maskPixels[maskOffset + 4 * i + 3];
                byte mr = maskPixels[maskOffset + 4 * i];
                byte mg = maskPixels[maskOffset + 4 * i + 1];
                byte mb = maskPixels[maskOffset + 4 * i + 2];
                if (mask[alphaOffset + i] < 255)
                {
                    mr = (byte)((mr * mask[alphaOffset + i] + 255) >> 8);
                    mg = (byte)((mg * mask[alphaOffset + i] + 255) >> 8);
                    mb = (byte)((mb * mask[alphaOffset + i] + 255) >> 8);
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte a = srcPixels[srcOffset + 4 * i + 3];
                byte r = srcPixels[srcOffset + 4 * i];
                byte g = srcPixels[srcOffset + 4 * i + 1];
                byte b = srcPixels[srcOffset + 4 * i + 2];
                byte sa = (byte)((r * a + 255) >> 8);
                byte sr = (byte)((g * a + 255) >> 8);
                byte sg = (byte)((b * a + 255) >> 8);
                r = (byte)(mra + sa - ((mra * sa + 255) >> 8));
                g = (byte)(mga + sr - ((mga * sr + 255) >> 8));
                b = (byte)(mba + sg - ((mba * sg + 255) >> 8));
                a = (byte)(ma + a - ((a * ma + 255) >> 8));
                // Written back in the same order it was read: R, G, B, A.
                srcPixels[srcOffset + 4 * i] = r;
                srcPixels[srcOffset + 4 * i + 1] = g;
                srcPixels[srcOffset + 4 * i + 2] = b;
                srcPixels[srcOffset + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// Single-colour variant over RGBA bytes; maskPixel is unpacked as ARGB by shifts.
        /// </summary>
        internal override void SplitReference(byte[] srcPixels, int srcOffset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixel >> 24) & 0xff);
                byte mr = (byte)((maskPixel >> 16) & 0xff);
                byte mg = (byte)((maskPixel >> 8) & 0xff);
                byte mb = (byte)((maskPixel) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
                    mr = (byte)((mr * mask[maskOffset + i] + 255) >> 8);
                    mg = (byte)((mg * mask[maskOffset + i] + 255) >> 8);
                    mb = (byte)((mb * mask[maskOffset + i] + 255) >> 8);
                    ma = (byte)((ma * mask[maskOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte a = srcPixels[srcOffset + 4 * i + 3];
                byte r = srcPixels[srcOffset + 4 * i];
                byte g = srcPixels[srcOffset + 4 * i + 1];
                byte b = srcPixels[srcOffset + 4 * i + 2];
                byte sa = (byte)((r * a + 255) >> 8);
                byte sr = (byte)((g * a + 255) >> 8);
                byte sg = (byte)((b * a + 255) >> 8);
                r = (byte)(mra + sa - ((mra * sa + 255) >> 8));
                g = (byte)(mga + sr - ((mga * sr + 255) >> 8));
                b = (byte)(mba + sg - ((mba * sg + 255) >> 8));
                a = (byte)(ma + a - ((a * ma + 255) >> 8));
                srcPixels[srcOffset + 4 * i] = r;
                srcPixels[srcOffset + 4 * i + 1] = g;
                srcPixels[srcOffset + 4 * i + 2] = b;
                srcPixels[srcOffset + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// Opaque three-byte RGB destination with RGBA mask bytes; the destination steps by 3*i and
        /// the mask by 4*i, and only colour is written back.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] pixels, int offset, int length, byte[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            // The destination alpha is fixed at 255, so premultiplying by it returns the channel
            // unchanged: r*255+255 = 256*r + (255 - r), and >>8 drops the remainder for every byte
            // value.
            byte a = 255;
            for (int i = 0; i < length; i++)
            {
                if (mask[alphaOffset + i] == 0)
                    continue;
                byte ma = maskPixels[maskOffset + i * 4 + 3];
                byte mr = maskPixels[maskOffset + i * 4];
                byte mg = maskPixels[maskOffset + i * 4 + 1];
                byte mb = maskPixels[maskOffset + i * 4 + 2];
                if (mask[alphaOffset + i] < 255)
                {
                    mr = (byte)((mr * mask[alphaOffset + i] + 255) >> 8);
                    mg = (byte)((mg * mask[alphaOffset + i] + 255) >> 8);
                    mb = (byte)((mb * mask[alphaOffset + i] + 255) >> 8);
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte r = pixels[offset + 3 * i];
                byte g = pixels[offset + 3 * i + 1];
                byte b = pixels[offset + 3 * i + 2];
                byte sr = (byte)((r * a + 255) >> 8);
                byte sg = (byte)((g * a + 255) >> 8);
                byte sb = (byte)((b * a + 255) >> 8);
                // Screen of the mask over an opaque pixel; a black mask colour (mra 0) leaves the
                // pixel as it was, because its product term is also 0.
                r = (byte)(mra + sr - ((mra * sr + 255) >> 8));
                g = (byte)(mga + sg - ((mga * sg + 255) >> 8));
                b = (byte)(mba + sb - ((mba * sb + 255) >> 8));
                pixels[offset + 3 * i] = r;
                pixels[offset + 3 * i + 1] = g;
                pixels[offset + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// Single-colour RGB form; the channels are re-read per pixel because coverage rescales
        /// them.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] pixels, int offset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            byte a = 255;
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixel >> 24) & 0xff);
                byte mr = (byte)((maskPixel >> 16) & 0xff);
                byte mg = (byte)((maskPixel >> 8) & 0xff);
                byte mb = (byte)((maskPixel) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
                    mr = (byte)((mr * mask[maskOffset + i] + 255) >> 8);
                    mg = (byte)((mg * mask[maskOffset + i] + 255) >> 8);
                    mb = (byte)((mb * mask[maskOffset + i] + 255) >> 8);
                    ma = (byte)((ma * mask[maskOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte r = pixels[offset + 3 * i];
                byte g = pixels[offset + 3 * i + 1];
                byte b = pixels[offset + 3 * i + 2];
                byte sr = (byte)((r * a + 255) >> 8);
                byte sg = (byte)((g * a + 255) >> 8);
                byte sb = (byte)((b * a + 255) >> 8);
                r = (byte)(mra + sr - ((mra * sr + 255) >> 8));
                g = (byte)(mga + sg - ((mga * sg + 255) >> 8));
                b = (byte)(mba + sb - ((mba * sb + 255) >> 8));
                pixels[offset + 3 * i] = r;
                pixels[offset + 3 * i + 1] = g;
                pixels[offset + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// One grey byte per opaque destination pixel; the mask pairs a value at 2*i with an alpha
        /// at 2*i+1.
        /// </summary>
        internal override void DeployAspect(byte[] pixels, int offset, int length, byte[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            byte a = 255;
            for (int i = 0; i < length; i++)
            {
                if (mask[alphaOffset + i] == 0)
                    continue;
                byte ma = maskPixels[maskOffset + i * 2 + 1];
                byte mr = maskPixels[maskOffset + i * 2];
                if (mask[alphaOffset + i] < 255)
                {
                    // Both the mask value and the mask alpha are scaled by coverage, matching the
                    // colour forms above.
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                    mr = (byte)((mr * mask[alphaOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                // Despite its name, sa is the premultiplied mask value, the grey counterpart of
                // mra.
                byte sa = (byte)((mr * ma + 255) >> 8);
                byte v = pixels[offset + i];
                byte sv = (byte)((v * a + 255) >> 8);
                // Screen on one channel: sa 255 gives 255 + sv - sv = 255, so a full white mask
                // turns any destination white.
                v = (byte)((sa + sv - ((sa * sv + 255) >> 8)));
                pixels[offset + i] = v;
            }
        }

        /// <summary>
        /// Single-colour grey form: the grey value is in the low byte of maskPixel and the alpha in
        /// the next byte.
        /// </summary>
        internal override void DeployAspect(byte[] pixels, int offset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            byte a = 255;
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                // Re-read per pixel because the coverage scaling below rescales both values.
                byte ma = (byte)((maskPixel >> 8) & 0xff);
                byte mr = (byte)((maskPixel) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
                    ma = (byte)((ma * mask[maskOffset + i] + 255) >> 8);
                    mr = (byte)((mr * mask[maskOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte sa = (byte)((mr * ma + 255) >> 8);
                byte v = pixels[offset + i];
                byte sv = (byte)((v * a + 255) >> 8);
                v = (byte)((sa + sv - ((sa * sv + 255) >> 8)));
                pixels[offset + i] = v;
            }
        }
	}
}
