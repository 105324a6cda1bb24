/*
 * Blends a mask colour onto runs of pixels in place, using a multiply-style formula weighted per
 * pixel by a coverage byte array. Each operation comes in two forms: one reads a separate mask
 * colour per pixel from maskPixels, the other applies one packed maskPixel to the whole run. The
 * method names differ only in destination layout: packed ARGB ints or RGBA bytes (SplitReference),
 * opaque RGB bytes (IncreaseXmlFile), opaque one-byte grey (DeployAspect) and grey-plus-alpha byte
 * pairs (SplitDockingPane). Every method skips zero coverage, scales the mask alpha by coverage,
 * premultiplies and blends. Where the destination has alpha, it also merges the alphas and divides
 * the colour back out.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides the TemplateScope pixel-run hooks and declares no fields of its own, so each call
	/// works only on its arguments and writes only into the destination array.
	/// </summary>
	internal class ControlResolver : TemplateScope
	{
		public ControlResolver() : base()
		{
		}

        /// <summary>
        /// Blends a run of length packed ARGB mask pixels onto as many packed ARGB destination
        /// pixels; index i of srcPixels, maskPixels and mask line up one to one, each from its own
        /// offset. srcPixels is both read and overwritten, while maskPixels and mask are only read.
        /// </summary>
        internal override void SplitReference(int[] srcPixels, int srcOffset, int length, int[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Zero coverage leaves the destination pixel untouched and skips all arithmetic.
                if (mask[alphaOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixels[maskOffset + i] >> 24) & 0xff);
                byte mr = (byte)((maskPixels[maskOffset + i] >> 16) & 0xff);
                byte mg = (byte)((maskPixels[maskOffset + i] >> 8) & 0xff);
                byte mb = (byte)((maskPixels[maskOffset + i]) & 0xff);
                // Full coverage (255) keeps the mask alpha as it is, and lower coverage scales it.
                // (x*y+255)>>8 approximates x*y/255: 255*255 gives (65025+255)>>8 = 255, and 0
                // times anything gives 0, so both ends stay exact. Only alpha is scaled here; the
                // colour channels keep their full value.
                if (mask[alphaOffset + i] < 255)
                {
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                // A mask alpha that rounds down to zero would contribute nothing, so the pixel is
                // left as it was.
                if (ma == 0)
                    continue;
                // These premultiplied mask channels feed the blend below; mr, mg and mb stay
                // unpremultiplied for the transparent-destination case.
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                byte a = (byte)((srcPixels[srcOffset + i] >> 24) & 0xff);
                byte r = (byte)((srcPixels[srcOffset + i] >> 16) & 0xff);
                byte g = (byte)((srcPixels[srcOffset + i] >> 8) & 0xff);
                byte b = (byte)((srcPixels[srcOffset + i]) & 0xff);
                // A fully transparent destination takes the mask colour and alpha straight over
                // with no blending, so the division by a further down is never reached with a zero
                // alpha.
                if (a == 0)
                {
                    r = mr;
                    g = mg;
                    b = mb;
                    a = ma;
                }
                else
                {
                    // Despite their names, sa, sg and sb hold destination red, green and blue
                    // premultiplied by the destination alpha a.
                    byte sa = (byte)((r * a + 255) >> 8);
                    byte sg = (byte)((g * a + 255) >> 8);
                    byte sb = (byte)((b * a + 255) >> 8);
                    // la and l are the uncovered shares of the mask and the destination, 255 minus
                    // each alpha.
                    byte la = (byte)(255 - ma);
                    byte l = (byte)(255 - a);
                    // Each channel is the product of the two premultiplied colours, plus the mask
                    // colour over the part the destination leaves uncovered, plus the destination
                    // colour over the part the mask leaves uncovered: the multiply blend in
                    // premultiplied form. Example: an opaque white mask (mra 255, la 0) on an
                    // opaque destination (l 0) with sa 100 gives (25500+255)>>8 = 100, so white
                    // leaves the colour unchanged.
                    r = (byte)((mra * sa + mra * l + sa * la + 255) >> 8);
                    g = (byte)((mga * sg + mga * l + sg * la + 255) >> 8);
                    b = (byte)((mba * sb + mba * l + sb * la + 255) >> 8);
                    // Alpha union a + ma - a*ma; for example, a 128 and ma 128 give 128 + 128 - 64
                    // = 192. The subtracted term never exceeds the smaller input, so the result is
                    // at least max(a, ma) and is non-zero in this branch.
                    a = (byte)(ma + a - ((a * ma + 255) >> 8));
                    // Divides the premultiplied result by the new alpha to store straight colour.
                    // Rounding in the >>8 steps can leave a channel slightly above a, which would
                    // give more than 255, so Min caps it before the byte cast.
                    r = (byte)System.Math.Min(255, r * 255 / a);
                    g = (byte)System.Math.Min(255, g * 255 / a);
                    b = (byte)System.Math.Min(255, b * 255 / a);
                }
                // Repacks as ARGB. Shifts are never overflow-checked, so an alpha of 128 or more
                // gives a negative int with the intended bit pattern.
                srcPixels[srcOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// Same blend as the array-mask form, but every pixel uses the one packed ARGB maskPixel;
        /// here mask is only the coverage array, indexed from maskOffset.
        /// </summary>
        internal override void SplitReference(int[] srcPixels, int srcOffset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            // The colour channels never change within the run, so they are unpacked once before
            // the loop.
            byte mr = (byte)((maskPixel >> 16) & 0xff);
            byte mg = (byte)((maskPixel >> 8) & 0xff);
            byte mb = (byte)((maskPixel) & 0xff);
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                // Alpha is re-read for each pixel because the coverage step below overwrites it
                // for that pixel only.
                byte ma = (byte)((maskPixel >> 24) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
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
                if (a == 0)
                {
                    r = mr;
                    g = mg;
                    b = mb;
                    a = ma;
                }
                else
                {
                    byte sa = (byte)((r * a + 255) >> 8);
                    byte sg = (byte)((g * a + 255) >> 8);
                    byte sb = (byte)((b * a + 255) >> 8);
                    byte la = (byte)(255 - ma);
                    byte l = (byte)(255 - a);
                    r = (byte)((mra * sa + mra * l + sa * la + 255) >> 8);
                    g = (byte)((mga * sg + mga * l + sg * la + 255) >> 8);
                    b = (byte)((mba * sb + mba * l + sb * la + 255) >> 8);
                    a = (byte)(ma + a - ((a * ma + 255) >> 8));
                    r = (byte)System.Math.Min(255, r * 255 / a);
                    g = (byte)System.Math.Min(255, g * 255 / a);
                    b = (byte)System.Math.Min(255, b * 255 / a);
                }
                srcPixels[srcOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// Byte-array form with four bytes per pixel in R, G, B, A order, so pixel i starts at
        /// offset + 4*i in both srcPixels and maskPixels, while coverage stays one byte per pixel
        /// at alphaOffset + i.
        /// </summary>
        internal override void SplitReference(byte[] srcPixels, int srcOffset, int length, byte[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[alphaOffset + i] == 0)
                    continue;
                // Alpha sits at +3 in this layout even though it is read first.
                byte ma = maskPixels[maskOffset + 4 * i + 3];
                byte mr = maskPixels[maskOffset + 4 * i];
                byte mg = maskPixels[maskOffset + 4 * i + 1];
                byte mb = maskPixels[maskOffset + 4 * i + 2];
                if (mask[alphaOffset + i] < 255)
                {
                    // Without inner parentheses this still means (ma*coverage + 255) >> 8, because
                    // + binds tighter than >> in C#.
                    ma = (byte)(ma * mask[alphaOffset + i] + 255 >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)(mr * ma + 255 >> 8);
                byte mga = (byte)(mg * ma + 255 >> 8);
                byte mba = (byte)(mb * ma + 255 >> 8);
                byte a = srcPixels[srcOffset + 4 * i + 3];
                byte r = srcPixels[srcOffset + 4 * i];
                byte g = srcPixels[srcOffset + 4 * i + 1];
                byte b = srcPixels[srcOffset + 4 * i + 2];
                if (a == 0)
                {
                    r = mr;
                    g = mg;
                    b = mb;
                    a = ma;
                }
                else
                {
                    byte sa = (byte)(r * a + 255 >> 8);
                    byte sg = (byte)(g * a + 255 >> 8);
                    byte sb = (byte)(b * a + 255 >> 8);
                    byte la = (byte)(255 - ma);
                    byte l = (byte)(255 - a);
                    r = (byte)(mra * sa + mra * l + sa * la + 255 >> 8);
                    g = (byte)(mga * sg + mga * l + sg * la + 255 >> 8);
                    b = (byte)(mba * sb + mba * l + sb * la + 255 >> 8);
                    a = (byte)(ma + a - (a * ma + 255 >> 8));
                    r = (byte)System.Math.Min(255, r * 255 / a);
                    g = (byte)System.Math.Min(255, g * 255 / a);
                    b = (byte)System.Math.Min(255, b * 255 / a);
                }
                // Written back in the same R, G, B, A order it was read.
                srcPixels[srcOffset + 4 * i] = r;
                srcPixels[srcOffset + 4 * i + 1] = g;
                srcPixels[srcOffset + 4 * i + 2] = b;
                srcPixels[srcOffset + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// Single-colour form over RGBA bytes: maskPixel is still unpacked as ARGB by shifts,
        /// although the destination stores R, G, B, A bytes.
        /// </summary>
        internal override void SplitReference(byte[] srcPixels, int srcOffset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            byte mr = (byte)((maskPixel >> 16) & 0xff);
            byte mg = (byte)((maskPixel >> 8) & 0xff);
            byte mb = (byte)((maskPixel) & 0xff);
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                // Re-read per pixel because the coverage scaling below replaces it.
                byte ma = (byte)((maskPixel >> 24) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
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
                if (a == 0)
                {
                    r = mr;
                    g = mg;
                    b = mb;
                    a = ma;
                }
                else
                {
                    byte sa = (byte)((r * a + 255) >> 8);
                    byte sg = (byte)((g * a + 255) >> 8);
                    byte sb = (byte)((b * a + 255) >> 8);
                    byte la = (byte)(255 - ma);
                    byte l = (byte)(255 - a);
                    r = (byte)((mra * sa + mra * l + sa * la + 255) >> 8);
                    g = (byte)((mga * sg + mga * l + sg * la + 255) >> 8);
                    b = (byte)((mba * sb + mba * l + sb * la + 255) >> 8);
                    a = (byte)(ma + a - ((a * ma + 255) >> 8));
                    r = (byte)System.Math.Min(255, r * 255 / a);
                    g = (byte)System.Math.Min(255, g * 255 / a);
                    b = (byte)System.Math.Min(255, b * 255 / a);
                }
                srcPixels[srcOffset + 4 * i] = r;
                srcPixels[srcOffset + 4 * i + 1] = g;
                srcPixels[srcOffset + 4 * i + 2] = b;
                srcPixels[srcOffset + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel in R, G, B order with no alpha and is treated
        /// as opaque; the mask is RGBA bytes as in SplitReference. Only the colour bytes are
        /// written.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] pixels, int offset, int length, byte[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            // A fixed destination alpha of 255 makes l zero below, so the
            // mask-over-uncovered-destination term drops out and there is no alpha to merge or
            // divide out.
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
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte mga = (byte)((mg * ma + 255) >> 8);
                byte mba = (byte)((mb * ma + 255) >> 8);
                // The destination advances by 3*i while the mask advances by 4*i, so the two
                // arrays move at different strides.
                byte r = pixels[offset + 3 * i];
                byte g = pixels[offset + 3 * i + 1];
                byte b = pixels[offset + 3 * i + 2];
                // With a at 255, premultiplying would leave the values unchanged, so the raw
                // channels serve as sr, sg and sb.
                byte sr = r;
                byte sg = g;
                byte sb = b;
                byte la = (byte)(255 - ma);
                byte l = (byte)(255 - a);
                // This reduces to (mra*sr + sr*la + 255) >> 8. Example: mask grey 128 at full
                // alpha (mra 128, la 0) on a destination of 200 gives (25600+255)>>8 = 100,
                // darkening it.
                r = (byte)((mra * sr + mra * l + sr * la + 255) >> 8);
                g = (byte)((mga * sg + mga * l + sg * la + 255) >> 8);
                b = (byte)((mba * sb + mba * l + sb * la + 255) >> 8);
                pixels[offset + 3 * i] = r;
                pixels[offset + 3 * i + 1] = g;
                pixels[offset + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// Single-colour variant of the opaque RGB blend; only the mask alpha is re-read per pixel,
        /// since coverage rescales it.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] pixels, int offset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            byte a = 255;
            byte mr = (byte)((maskPixel >> 16) & 0xff);
            byte mg = (byte)((maskPixel >> 8) & 0xff);
            byte mb = (byte)((maskPixel) & 0xff);
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixel >> 24) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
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
                byte sr = r;
                byte sg = g;
                byte sb = b;
                byte la = (byte)(255 - ma);
                byte l = (byte)(255 - a);
                r = (byte)((mra * sr + mra * l + sr * la + 255) >> 8);
                g = (byte)((mga * sg + mga * l + sg * la + 255) >> 8);
                b = (byte)((mba * sb + mba * l + sb * la + 255) >> 8);
                pixels[offset + 3 * i] = r;
                pixels[offset + 3 * i + 1] = g;
                pixels[offset + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// The destination is one opaque grey byte per pixel; the mask has two bytes per pixel,
        /// value at 2*i and alpha at 2*i+1. The same multiply blend as in IncreaseXmlFile runs on
        /// the single channel.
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
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte v = pixels[offset + i];
                byte sv = v;
                byte la = (byte)(255 - ma);
                byte l = (byte)(255 - a);
                // With l at zero this is (mra*sv + sv*la + 255) >> 8, so a mask value of 0 at full
                // alpha turns the pixel black, and one of 255 keeps it as it was.
                v = (byte)((mra * sv + mra * l + sv * la + 255) >> 8);
                pixels[offset + i] = v;
            }
        }

        /// <summary>
        /// Single-colour grey form: maskPixel carries the grey value in its low byte and the alpha
        /// in the next byte up, and higher bits are ignored.
        /// </summary>
        internal override void DeployAspect(byte[] pixels, int offset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            byte a = 255;
            byte mr = (byte)((maskPixel) & 0xff);
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                // Re-read per pixel because the coverage scaling below replaces it.
                byte ma = (byte)((maskPixel >> 8) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
                    ma = (byte)((ma * mask[maskOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte v = pixels[offset + i];
                byte sv = v;
                byte la = (byte)(255 - ma);
                byte l = (byte)(255 - a);
                v = (byte)((mra * sv + mra * l + sv * la + 255) >> 8);
                pixels[offset + i] = v;
            }
        }

        /// <summary>
        /// The destination pairs a grey byte at 2*i with an alpha byte at 2*i+1, and both are
        /// rewritten; the mask uses the same two-byte layout. This is the RGBA SplitReference blend
        /// on one channel, without the special case for a transparent destination.
        /// </summary>
        internal override void SplitDockingPane(byte[] pixels, int offset, int length, byte[] maskPixels, int maskOffset, byte[] mask, int alphaOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[alphaOffset + i] == 0)
                    continue;
                byte ma = maskPixels[maskOffset + i * 2 + 1];
                byte mr = maskPixels[maskOffset + i * 2];
                if (mask[alphaOffset + i] < 255)
                {
                    ma = (byte)((ma * mask[alphaOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte v = pixels[offset + 2 * i];
                byte a = pixels[offset + 2 * i + 1];
                byte sv = (byte)((v * a + 255) >> 8);
                byte la = (byte)(255 - ma);
                // Unlike the opaque grey forms, the destination's own alpha feeds l here. The
                // value is premultiplied by it before blending.
                byte l = (byte)(255 - a);
                v = (byte)((mra * sv + mra * l + sv * la + 255) >> 8);
                // Same alpha union as in SplitReference, so the new alpha is at least as large as
                // both inputs.
                a = (byte)(ma + a - ((a * ma + 255) >> 8));
                // Un-premultiplies and clamps as the colour forms do. A zero destination alpha
                // still works: sv is 0 and l is 255, so v comes out near mra, the new alpha equals
                // ma (non-zero after the skip above), and the division returns roughly the mask
                // value.
                v = (byte)System.Math.Min(255, v * 255 / a);
                pixels[offset + 2 * i] = v;
                pixels[offset + 2 * i + 1] = a;
            }
        }

        /// <summary>
        /// Single-colour grey-plus-alpha form; maskPixel is read as value in the low byte and alpha
        /// in the next, as in DeployAspect.
        /// </summary>
        internal override void SplitDockingPane(byte[] pixels, int offset, int length, int maskPixel, byte[] mask, int maskOffset)
        {
            byte mr = (byte)((maskPixel) & 0xff);
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte ma = (byte)((maskPixel >> 8) & 0xff);
                if (mask[maskOffset + i] < 255)
                {
                    ma = (byte)((ma * mask[maskOffset + i] + 255) >> 8);
                }
                if (ma == 0)
                    continue;
                byte mra = (byte)((mr * ma + 255) >> 8);
                byte v = pixels[offset + 2 * i];
                byte a = pixels[offset + 2 * i + 1];
                byte sv = (byte)((v * a + 255) >> 8);
                byte la = (byte)(255 - ma);
                byte l = (byte)(255 - a);
                v = (byte)((mra * sv + mra * l + sv * la + 255) >> 8);
                a = (byte)(ma + a - ((a * ma + 255) >> 8));
                v = (byte)System.Math.Min(255, v * 255 / a);
                pixels[offset + 2 * i] = v;
                pixels[offset + 2 * i + 1] = a;
            }
        }
	}
}
