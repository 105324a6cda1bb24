namespace MivaFen.Render.Uwp
{
    internal partial class NormalBlendCompositor : BlendCompositor
    {

        /// <summary>
        /// Two-byte gray-plus-alpha destination blended from a gray-plus-alpha source.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte s, g, b, sa;
            double f, sd, ad;
            int i = 0;
            for (; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = src[srcOffset + (2 * i) + 1];

                    if (sa != 0)
                    {
                        s = src[srcOffset + (2 * i)];
                        b = dst[dstOffset + (2 * i)];
                        g = dst[dstOffset + (2 * i) + 1];

                        f = (mask[maskOffset + i] * sa / 255.0) / 255.0;

                        // The same alpha union and renormalisation as in the colour paths, so
                        // semi-transparent destinations keep a correct weight.
                        if (g != 0xFF)
                        {
                            ad = g / 255.0;
                            ad = ad + f - ad * f;
                            g = (byte)(ad * 255.0);
                            f = f / ad;
                        }

                        sd = 1.0 - f;

                        b = (byte)(b * sd + s * f);

                        dst[dstOffset + (2 * i)] = b;
                        dst[dstOffset + (2 * i) + 1] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray fill packed as alpha in bits 8..15 and gray in bits 0..7, drawn into a
        /// gray-plus-alpha destination.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r, g;
            byte alpha = (byte)((color >> 8) & 0xFF);
            byte gray = (byte)(color & 0xFF);
            double f, sd, ad;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (alpha != 0)
                    {
                        r = dst[dstOffset + (2 * i)];
                        g = dst[dstOffset + (2 * i) + 1];

                        f = (mask[maskOffset + i] * alpha / 255.0) / 255.0;

                        if (g != 0xFF)
                        {
                            ad = g / 255.0;
                            ad = ad + f - ad * f;
                            g = (byte)(ad * 255.0);
                            f = f / ad;
                        }

                        sd = 1.0 - f;

                        r = (byte)(r * sd + gray * f);

                        dst[dstOffset + (2 * i)] = r;
                        dst[dstOffset + (2 * i) + 1] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte source pixels into a 3-byte destination that has no alpha; the source
        /// alpha only weights the mix.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte r, g, b, dr, dg, db, alpha;
            double a, sd;
            int i = 0;

            for (; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    alpha = src[srcOffset + (4 * i) + 3];

                    if (alpha != 0)
                    {
                        r = src[srcOffset + (4 * i)];
                        g = src[srcOffset + (4 * i) + 1];
                        b = src[srcOffset + (4 * i) + 2];

                        dr = dst[dstOffset + (3 * i)];
                        dg = dst[dstOffset + (3 * i) + 1];
                        db = dst[dstOffset + (3 * i) + 2];

                        a = (mask[maskOffset + i] * alpha / 255.0) / 255.0;
                        sd = 1.0 - a;

                        db = (byte)(db * sd + b * a);
                        dg = (byte)(dg * sd + g * a);
                        dr = (byte)(dr * sd + r * a);

                        dst[dstOffset + (3 * i)] = dr;
                        dst[dstOffset + (3 * i) + 1] = dg;
                        dst[dstOffset + (3 * i) + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Solid fill into a 3-byte opaque destination; the top byte of the packed colour is the
        /// alpha.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte s, g, b;
            byte sourceAlpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte source = (byte)(color & 0xFF);
            double a, ad;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {

                        s = dst[dstOffset + (3 * i)];
                        g = dst[dstOffset + (3 * i) + 1];
                        b = dst[dstOffset + (3 * i) + 2];

                        a = (mask[maskOffset + i] * sourceAlpha / 255.0) / 255.0;
                        ad = 1.0 - a;

                        b = (byte)(b * ad + source * a);
                        g = (byte)(g * ad + green * a);
                        s = (byte)(s * ad + red * a);

                        dst[dstOffset + (3 * i)] = s;
                        dst[dstOffset + (3 * i) + 1] = g;
                        dst[dstOffset + (3 * i) + 2] = b;
                    }
                }
            }
        }
    }
}
