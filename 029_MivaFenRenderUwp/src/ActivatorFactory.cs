/*
 * Composites pixels in place with a darken-style blend, processing filterInitialized pixels per
 * call. A per-pixel coverage byte from a mask scales the source colour and alpha. Where the scaled
 * alpha is nonzero, each destination channel becomes min(S*Da, D*Sa) + S*(1-Da) + D*(1-Sa) in
 * 0..255 fixed point, and alpha becomes Sa + Da - Sa*Da. The overloads differ in pixel layout
 * (packed ARGB ints, 4-byte r,g,b,a, 3-byte r,g,b treated as opaque, 1-byte gray) and in whether
 * the source is an array or one packed colour. No state is kept between calls.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Every override leaves a pixel untouched where its mask byte is 0 or where the mask-scaled
    /// source alpha comes out 0, so masked-off or fully transparent source pixels cost only those
    /// tests.
    /// </summary>
    internal class ActivatorFactory : WindowEditor
    {
        public ActivatorFactory()
        {
        }

        /// <summary>
        /// Blends packed ARGB source pixels into packed ARGB destination pixels. currentCaption and
        /// keywordsInstance are indexed per pixel from filterCount and queryHeader, and
        /// containerCount holds one mask byte per pixel starting at childSession. An out-of-range
        /// index throws IndexOutOfRangeException partway through, leaving the pixels before it
        /// already blended.
        /// </summary>
        internal override void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            // unchecked makes the narrowing (byte) casts truncate rather than throw, even if the
            // build turns on overflow checking.
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                // i counts pixels, not bytes; the mask is tested first so that uncovered pixels
                // skip all colour work.
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        // Channels are unpacked with alpha in bits 24-31, red in 16-23, green in
                        // 8-15 and blue in 0-7, the same layout the result is packed back into.
                        ea = (byte)((keywordsInstance[queryHeader + i] >> 24) & 0xff);
                        er = (byte)((keywordsInstance[queryHeader + i] >> 16) & 0xff);
                        eg = (byte)((keywordsInstance[queryHeader + i] >> 8) & 0xff);
                        eb = (byte)((keywordsInstance[queryHeader + i]) & 0xff);
                        // A mask of 255 can skip the scaling because (x*255+255)>>8 equals x for
                        // every byte x. Example: alpha 255 under mask 128 gives (32640+255)>>8 =
                        // 128.
                        if (containerCount[childSession + i] < 255)
                        {
                            er = (byte)((er * containerCount[childSession + i] + 0xff) >> 8);
                            eg = (byte)((eg * containerCount[childSession + i] + 0xff) >> 8);
                            eb = (byte)((eb * containerCount[childSession + i] + 0xff) >> 8);
                            ea = (byte)((ea * containerCount[childSession + i] + 0xff) >> 8);
                        }
                        if (ea != 0)
                        {
                            // The destination is read only after the alpha test, so a source that
                            // scales to transparent leaves it unread and unwritten.
                            a = (byte)((currentCaption[filterCount + i] >> 24) & 0xff);
                            r = (byte)((currentCaption[filterCount + i] >> 16) & 0xff);
                            g = (byte)((currentCaption[filterCount + i] >> 8) & 0xff);
                            b = (byte)((currentCaption[filterCount + i]) & 0xff);

                            byte ar = (byte)(0xff - a);
                            byte aer = (byte)(0xff - ea);

                            // Darken in fixed point: the overlap term keeps the smaller of S*Da
                            // and D*Sa, and each side adds its own colour where the other is
                            // transparent. Adding 0xff before >>8 divides by 256 rounding up.
                            // Example: opaque destination r=200 with source er=50, ea=128 gives
                            // min(12750, 25600) + 0 + 200*127 = 38150, and (38150+255)>>8 = 150.
                            r = (byte)((System.Math.Min(er * a, r * ea) + er * ar + r * aer + 0xff) >> 8);
                            g = (byte)((System.Math.Min(eg * a, g * ea) + eg * ar + g * aer + 0xff) >> 8);
                            b = (byte)((System.Math.Min(eb * a, b * ea) + eb * ar + b * aer + 0xff) >> 8);
                            // Alpha union Sa + Da - Sa*Da. Example: ea=128 over a=255 gives 383 -
                            // 128 = 255; over a=0 it gives 128.
                            a = (byte)(ea + a - ((ea * a + 0xff) >> 8));

                            // An alpha of 128 or more lands in the sign bit, so the stored int is
                            // negative; that is simply the ARGB bit pattern.
                            currentCaption[filterCount + i] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but keywordsInstance is one packed ARGB colour rather than a source array;
        /// queryHeader is the mask and containerCount is its start offset.
        /// </summary>
        internal override void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        // The colour is unpacked afresh for each pixel because the mask scaling
                        // below overwrites er, eg, eb and ea.
                        ea = (byte)((keywordsInstance >> 24) & 0xff);
                        er = (byte)((keywordsInstance >> 16) & 0xff);
                        eg = (byte)((keywordsInstance >> 8) & 0xff);
                        eb = (byte)((keywordsInstance) & 0xff);
                        if (queryHeader[containerCount + i] < 255)
                        {
                            er = (byte)((er * queryHeader[containerCount + i] + 0xff) >> 8);
                            eg = (byte)((eg * queryHeader[containerCount + i] + 0xff) >> 8);
                            eb = (byte)((eb * queryHeader[containerCount + i] + 0xff) >> 8);
                            ea = (byte)((ea * queryHeader[containerCount + i] + 0xff) >> 8);
                        }
                        if (ea != 0)
                        {
                            a = (byte)((currentCaption[filterCount + i] >> 24) & 0xff);
                            r = (byte)((currentCaption[filterCount + i] >> 16) & 0xff);
                            g = (byte)((currentCaption[filterCount + i] >> 8) & 0xff);
                            b = (byte)((currentCaption[filterCount + i]) & 0xff);

                            byte ar = (byte)(0xff - a);
                            byte aer = (byte)(0xff - ea);

                            r = (byte)((System.Math.Min(er * a, r * ea) + er * ar + r * aer + 0xff) >> 8);
                            g = (byte)((System.Math.Min(eg * a, g * ea) + eg * ar + g * aer + 0xff) >> 8);
                            b = (byte)((System.Math.Min(eb * a, b * ea) + eb * ar + b * aer + 0xff) >> 8);
                            a = (byte)(ea + a - ((ea * a + 0xff) >> 8));

                            currentCaption[filterCount + i] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the array overload. Destination and source pixels are four bytes
        /// each in r, g, b, a order, so filterCount and queryHeader are byte indexes and pixel i
        /// starts at offset + 4*i. The mask stays one byte per pixel at childSession + i.
        /// </summary>
        internal override void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        er = keywordsInstance[queryHeader + 4 * i + 0];
                        eg = keywordsInstance[queryHeader + 4 * i + 1];
                        eb = keywordsInstance[queryHeader + 4 * i + 2];
                        ea = keywordsInstance[queryHeader + 4 * i + 3];
                        if (containerCount[childSession + i] < 255)
                        {
                            er = (byte)((er * containerCount[childSession + i] + 0xff) >> 8);
                            eg = (byte)((eg * containerCount[childSession + i] + 0xff) >> 8);
                            eb = (byte)((eb * containerCount[childSession + i] + 0xff) >> 8);
                            ea = (byte)((ea * containerCount[childSession + i] + 0xff) >> 8);
                        }
                        if (ea != 0)
                        {
                            r = currentCaption[filterCount + 4 * i + 0];
                            g = currentCaption[filterCount + 4 * i + 1];
                            b = currentCaption[filterCount + 4 * i + 2];
                            a = currentCaption[filterCount + 4 * i + 3];

                            byte ar = (byte)(0xff - a);
                            byte aer = (byte)(0xff - ea);

                            r = (byte)((System.Math.Min(er * a, r * ea) + er * ar + r * aer + 0xff) >> 8);
                            g = (byte)((System.Math.Min(eg * a, g * ea) + eg * ar + g * aer + 0xff) >> 8);
                            b = (byte)((System.Math.Min(eb * a, b * ea) + eb * ar + b * aer + 0xff) >> 8);
                            a = (byte)(ea + a - ((ea * a + 0xff) >> 8));

                            currentCaption[filterCount + 4 * i + 0] = r;
                            currentCaption[filterCount + 4 * i + 1] = g;
                            currentCaption[filterCount + 4 * i + 2] = b;
                            currentCaption[filterCount + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte r,g,b,a destination blended with one packed colour. The colour is read from
        /// the int as alpha, red, green, blue and written back in the buffer's r,g,b,a order.
        /// </summary>
        internal override void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        ea = (byte)((keywordsInstance >> 24) & 0xff);
                        er = (byte)((keywordsInstance >> 16) & 0xff);
                        eg = (byte)((keywordsInstance >> 8) & 0xff);
                        eb = (byte)((keywordsInstance) & 0xff);
                        if (queryHeader[containerCount + i] < 255)
                        {
                            er = (byte)((er * queryHeader[containerCount + i] + 0xff) >> 8);
                            eg = (byte)((eg * queryHeader[containerCount + i] + 0xff) >> 8);
                            eb = (byte)((eb * queryHeader[containerCount + i] + 0xff) >> 8);
                            ea = (byte)((ea * queryHeader[containerCount + i] + 0xff) >> 8);
                        }
                        if (ea != 0)
                        {
                            r = currentCaption[filterCount + 4 * i + 0];
                            g = currentCaption[filterCount + 4 * i + 1];
                            b = currentCaption[filterCount + 4 * i + 2];
                            a = currentCaption[filterCount + 4 * i + 3];

                            byte ar = (byte)(0xff - a);
                            byte aer = (byte)(0xff - ea);

                            r = (byte)((System.Math.Min(er * a, r * ea) + er * ar + r * aer + 0xff) >> 8);
                            g = (byte)((System.Math.Min(eg * a, g * ea) + eg * ar + g * aer + 0xff) >> 8);
                            b = (byte)((System.Math.Min(eb * a, b * ea) + eb * ar + b * aer + 0xff) >> 8);
                            a = (byte)(ea + a - ((ea * a + 0xff) >> 8));

                            currentCaption[filterCount + 4 * i + 0] = r;
                            currentCaption[filterCount + 4 * i + 1] = g;
                            currentCaption[filterCount + 4 * i + 2] = b;
                            currentCaption[filterCount + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte r,g,b destination with no alpha channel, blended with a four-byte r,g,b,a
        /// source. Destination pixel i starts at filterCount + 3*i and source pixel i at
        /// queryHeader + 4*i.
        /// </summary>
        internal override void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        er = keywordsInstance[queryHeader + 4 * i + 0];
                        eg = keywordsInstance[queryHeader + 4 * i + 1];
                        eb = keywordsInstance[queryHeader + 4 * i + 2];
                        ea = keywordsInstance[queryHeader + 4 * i + 3];
                        if (containerCount[childSession + i] < 255)
                        {
                            er = (byte)((er * containerCount[childSession + i] + 0xff) >> 8);
                            eg = (byte)((eg * containerCount[childSession + i] + 0xff) >> 8);
                            eb = (byte)((eb * containerCount[childSession + i] + 0xff) >> 8);
                            ea = (byte)((ea * containerCount[childSession + i] + 0xff) >> 8);
                        }
                        if (ea != 0)
                        {
                            r = currentCaption[filterCount + 3 * i + 0];
                            g = currentCaption[filterCount + 3 * i + 1];
                            b = currentCaption[filterCount + 3 * i + 2];
                            // The destination counts as opaque, so ar is 0 and each channel
                            // reduces to (min(er*255, r*ea) + r*(255-ea) + 255)>>8. Example:
                            // r=200, er=50, ea=255 gives (12750+255)>>8 = 50. No alpha is computed
                            // or stored.
                            a = 0xff;

                            byte ar = (byte)(0xff - a);
                            byte aer = (byte)(0xff - ea);

                            r = (byte)((System.Math.Min(er * a, r * ea) + er * ar + r * aer + 0xff) >> 8);
                            g = (byte)((System.Math.Min(eg * a, g * ea) + eg * ar + g * aer + 0xff) >> 8);
                            b = (byte)((System.Math.Min(eb * a, b * ea) + eb * ar + b * aer + 0xff) >> 8);

                            currentCaption[filterCount + 3 * i + 0] = r;
                            currentCaption[filterCount + 3 * i + 1] = g;
                            currentCaption[filterCount + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte r,g,b destination blended with one packed ARGB colour, scaled per pixel by
        /// the mask in queryHeader starting at containerCount.
        /// </summary>
        internal override void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            unchecked
            {
                byte b, g, r, a, eg, er, ea, eb;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        ea = (byte)((keywordsInstance >> 24) & 0xff);
                        er = (byte)((keywordsInstance >> 16) & 0xff);
                        eg = (byte)((keywordsInstance >> 8) & 0xff);
                        eb = (byte)((keywordsInstance) & 0xff);
                        if (queryHeader[containerCount + i] < 255)
                        {
                            er = (byte)((er * queryHeader[containerCount + i] + 0xff) >> 8);
                            eg = (byte)((eg * queryHeader[containerCount + i] + 0xff) >> 8);
                            eb = (byte)((eb * queryHeader[containerCount + i] + 0xff) >> 8);
                            ea = (byte)((ea * queryHeader[containerCount + i] + 0xff) >> 8);
                        }
                        if (ea != 0)
                        {
                            r = currentCaption[filterCount + 3 * i + 0];
                            g = currentCaption[filterCount + 3 * i + 1];
                            b = currentCaption[filterCount + 3 * i + 2];
                            a = 0xff;

                            byte ar = (byte)(0xff - a);
                            byte aer = (byte)(0xff - ea);

                            r = (byte)((System.Math.Min(er * a, r * ea) + er * ar + r * aer + 0xff) >> 8);
                            g = (byte)((System.Math.Min(eg * a, g * ea) + eg * ar + g * aer + 0xff) >> 8);
                            b = (byte)((System.Math.Min(eb * a, b * ea) + eb * ar + b * aer + 0xff) >> 8);

                            currentCaption[filterCount + 3 * i + 0] = r;
                            currentCaption[filterCount + 3 * i + 1] = g;
                            currentCaption[filterCount + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte gray destination blended with a two-byte source per pixel. fa fixes the
        /// destination alpha at 255, so the darken result reduces to min(ea*255, c*al) +
        /// c*(255-al), rounded up over 256.
        /// </summary>
        internal override void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            byte fa = 0xff;
            unchecked
            {
                byte c, al, ea;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (containerCount[childSession + i] != 0)
                    {
                        // Source pairs sit at queryHeader + 2*i, gray value first and alpha
                        // second, while the destination has one byte per pixel.
                        ea = keywordsInstance[queryHeader + 2 * i + 0];
                        al = keywordsInstance[queryHeader + 2 * i + 1];
                        // The gray value ea and the alpha are both scaled by the mask.
                        if (containerCount[childSession + i] < 255)
                        {
                            ea = (byte)((ea * containerCount[childSession + i] + 0xff) >> 8);
                            al = (byte)((al * containerCount[childSession + i] + 0xff) >> 8);
                        }
                        if (al != 0)
                        {
                            c = currentCaption[filterCount + i];

                            byte ar = (byte)(0xff - fa);
                            byte aer = (byte)(0xff - al);

                            // Example: c=100, ea=180, al=255 gives min(45900, 25500) = 25500 and
                            // (25500+255)>>8 = 100, so a lighter source leaves the darker
                            // destination as it was.
                            c = (byte)((System.Math.Min(ea * fa, c * al) + ea * ar + c * aer + 0xff) >> 8);

                            currentCaption[filterCount + i] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination with one packed colour. Only the low two bytes are used: bits 8-15 as
        /// the alpha and bits 0-7 as the gray value.
        /// </summary>
        internal override void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            byte fa = 0xff;
            unchecked
            {
                byte c, al, ea;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (queryHeader[containerCount + i] != 0)
                    {
                        // Both bytes are taken again for each pixel because the mask scaling below
                        // overwrites them.
                        al = (byte)((keywordsInstance >> 8) & 0xff);
                        ea = (byte)((keywordsInstance) & 0xff);
                        if (queryHeader[containerCount + i] < 255)
                        {
                            ea = (byte)((ea * queryHeader[containerCount + i] + 0xff) >> 8);
                            al = (byte)((al * queryHeader[containerCount + i] + 0xff) >> 8);
                        }
                        if (al != 0)
                        {
                            c = currentCaption[filterCount + i];

                            byte ar = (byte)(0xff - fa);
                            byte aer = (byte)(0xff - al);

                            c = (byte)((System.Math.Min(ea * fa, c * al) + ea * ar + c * aer + 0xff) >> 8);

                            currentCaption[filterCount + i] = c;
                        }
                    }
                }
            }
        }
    }
}
