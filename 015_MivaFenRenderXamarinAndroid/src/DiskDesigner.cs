/*
 * Blends a colored span onto several pixel layouts with plain source-over mixing in double
 * arithmetic: packed ARGB ints, four-byte pixels with alpha last, two-byte value-plus-alpha
 * pixels, and one-byte or three-byte pixels without alpha. Each method folds the coverage byte
 * into the source alpha and skips pixels where coverage or source alpha is zero. Otherwise it
 * interpolates each channel between the destination and the source. Where the destination has
 * alpha, the result alpha is the union of both alphas, and the source weight is rescaled by it, so
 * blending onto a fully transparent pixel gives exactly the source color. Layouts without
 * destination alpha are treated as opaque and use a straight linear mix.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DiskDesigner : ConnectionTree
    {
        public DiskDesigner()
        {
        }

        /// <summary>
        /// Packed ARGB destination and per-pixel packed sources, with alpha in bits 24-31 of both.
        /// </summary>
        internal override void CopyBitmap(Int32[] bitmapData, int l, int bufferSize, int[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, d, sa, sb, sc, sd, fa;
            double pa, pb;
            for (int i = 0; i < bufferSize; i++)
            {
                // Coverage times source alpha, with (x + 255) >> 8 standing in for division by
                // 255. For example, alpha 128 at coverage 255 gives (32640 + 255) >> 8 = 128.
                fa = (byte) (((((colors[index1 + i] >> 24) & 0xff) * alphas[index2 + i]) + 0xff) >> 8);
                if (fa != 0)
                {
                    // A fully opaque effective alpha replaces the destination pixel with the
                    // source color unchanged, skipping the floating-point mix.
                    if (fa == 0xff)
                        bitmapData[l + i] = colors[index1 + i];
                    else
                    {
                        sb = (byte) ((colors[index1 + i] >> 16) & 0xff);
                        sc = (byte) ((colors[index1 + i] >> 8) & 0xff);
                        sd = (byte) ((colors[index1 + i]) & 0xff);

                        a = (byte) ((bitmapData[l + i] >> 24) & 0xff);
                        b = (byte) ((bitmapData[l + i] >> 16) & 0xff);
                        c = (byte) ((bitmapData[l + i] >> 8) & 0xff);
                        d = (byte) ((bitmapData[l + i]) & 0xff);

                        pa = fa/255.0;
                        // An opaque destination stays opaque, and pa is used as it is. Otherwise
                        // pb becomes the union alpha pb + pa - pb*pa. This is at least pa and so
                        // nonzero here, and pa is divided by it to give the source's share of the
                        // result. With a = 0 that share is 1, so the pixel takes the source color.
                        if (a != 0xff)
                        {
                            pb = (a/255.0);
                            pb = pb + pa - pb*pa;
                            a = (byte) (pb*255.0);
                            pa = pa/pb;
                        }
                        // Each channel is a weighted mix truncated by the byte cast. For example,
                        // d = 0, sd = 255 and pa = 0.5 give 127.
                        pb = 1 - pa;

                        d = (byte) (d*pb + sd*pa);
                        c = (byte) (c*pb + sc*pa);
                        b = (byte) (b*pb + sb*pa);

                        // Repacks in ARGB order. The four parts occupy separate byte fields, so
                        // adding them cannot carry from one field into the next.
                        bitmapData[l + i] = (a << 24) + (b << 16) + (c << 8) + (d);
                    }
                }
            }
        }

        /// <summary>
        /// The same blend with one packed ARGB source color, split into its channels once before
        /// the loop.
        /// </summary>
        internal override void CopyBitmap(Int32[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            byte a, b, c, d, sa, sb, sc, sd, fa;
            double pa, pb;
            sa = (byte) ((color >> 24) & 0xff);
            sb = (byte) ((color >> 16) & 0xff);
            sc = (byte) ((color >> 8) & 0xff);
            sd = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                fa = (byte) ((sa *alphas[index + i] + 0xff) >> 8);
                if (fa != 0)
                {
                    if (fa == 0xff)
                        bitmapData[l + i] = color;
                    else
                    {
                        a = (byte) ((bitmapData[l + i] >> 24) & 0xff);
                        b = (byte) ((bitmapData[l + i] >> 16) & 0xff);
                        c = (byte) ((bitmapData[l + i] >> 8) & 0xff);
                        d = (byte) ((bitmapData[l + i]) & 0xff);

                        pa = fa/255.0;
                        if (a != 0xff)
                        {
                            pb = (a/255.0);
                            pb = pb + pa - pb*pa;
                            a = (byte) (pb*255.0);
                            pa = pa/pb;
                        }
                        pb = 1 - pa;

                        d = (byte) (d*pb + sd*pa);
                        c = (byte) (c*pb + sc*pa);
                        b = (byte) (b*pb + sb*pa);

                        bitmapData[l + i] = (a << 24) + (b << 16) + (c << 8) + (d);
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels with alpha in the last byte, in both bitmapData and colors, so pixel i
        /// starts at l + 4*i and index1 + 4*i. Coverage is still one byte per pixel at index2 + i.
        /// </summary>
        internal override void CopyBitmap(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, d, sa, sb, sc, sd, fa;
            double pa, pb;
            for (int i = 0; i < bufferSize; i++)
            {
                // Zero coverage and zero source alpha are each rejected before any destination
                // bytes are read.
                if (alphas[index2 + i] != 0)
                {
                    sa = colors[index1 + 4*i + 3];
                    if (sa != 0)
                    {
                        sb = colors[index1 + 4*i];
                        sc = colors[index1 + 4*i + 1];
                        sd = colors[index1 + 4*i + 2];

                        b = bitmapData[l + 4*i];
                        c = bitmapData[l + 4*i + 1];
                        d = bitmapData[l + 4*i + 2];
                        a = bitmapData[l + 4*i + 3];

                        // The effective source alpha is computed as a fraction in doubles without
                        // first rounding to a byte, so this overload has no shortcut for a fully
                        // opaque source.
                        pa = alphas[index2 + i]*sa/255.0/255.0;
                        if (a != 0xff)
                        {
                            pb = (a/255.0);
                            pb = pb + pa - pb*pa;
                            a = (byte) (pb*255.0);
                            pa = pa/pb;
                        }
                        pb = 1 - pa;

                        d = (byte) (d*pb + sd*pa);
                        c = (byte) (c*pb + sc*pa);
                        b = (byte) (b*pb + sb*pa);

                        bitmapData[l + 4*i] = b;
                        bitmapData[l + 4*i + 1] = c;
                        bitmapData[l + 4*i + 2] = d;
                        bitmapData[l + 4*i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with one packed color: bits 16-23 go to byte 0, bits 8-15 to byte
        /// 1, bits 0-7 to byte 2, and the alpha to byte 3.
        /// </summary>
        internal override void CopyBitmap(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas, int index)
        {
            byte a, b, c, d, sa, sb, sc, sd;
            sb = (byte) ((color >> 16) & 0xff);
            sc = (byte) ((color >> 8) & 0xff);
            sd = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index + i] != 0)
                {
                    sa = (byte) ((color >> 24) & 0xff);
                    if (sa != 0)
                    {
                        // Coverage is folded into the source alpha with the same rounded shift as
                        // the packed-int overloads. A result of 255 writes the source bytes and
                        // alpha 255 directly.
                        sa = (byte) ((sa*alphas[index + i] + 0xff) >> 8);
                        if (sa == 0xff)
                        {
                            bitmapData[l + 4*i] = sb;
                            bitmapData[l + 4*i + 1] = sc;
                            bitmapData[l + 4*i + 2] = sd;
                            bitmapData[l + 4*i + 3] = sa;
                        }
                        else
                        {
                            b = bitmapData[l + 4*i];
                            c = bitmapData[l + 4*i + 1];
                            d = bitmapData[l + 4*i + 2];
                            a = bitmapData[l + 4*i + 3];

                            double pa = sa/255.0;

                            if (a != 0xff)
                            {
                                double pb = (a/255.0);
                                pb = pb + pa - pb*pa;
                                a = (byte) (pb*255.0);
                                pa = pa/pb;
                            }
                            double pp = 1 - pa;

                            d = (byte) (d*pp + sd*pa);
                            c = (byte) (c*pp + sc*pa);
                            b = (byte) (b*pp + sb*pa);

                            bitmapData[l + 4*i] = b;
                            bitmapData[l + 4*i + 1] = c;
                            bitmapData[l + 4*i + 2] = d;
                            bitmapData[l + 4*i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination without alpha. Here colors holds two bytes per pixel, a value at
        /// 2*i and its alpha at 2*i + 1.
        /// </summary>
        internal override void UnregisterIcon(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    b = colors[index1 + 2*i + 1];
                    if (b != 0)
                    {
                        c = colors[index1 + 2*i];
                        a = bitmapData[l + i];

                        // The destination is treated as opaque, so the value is a plain mix. With
                        // coverage 255 and source alpha 255, pa = 1 and the source value replaces
                        // the destination.
                        double pa = alphas[index2 + i]*b/255.0/255.0;
                        double pp = 1 - pa;

                        a = (byte) (a*pp + c*pa);

                        bitmapData[l + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form: the value comes from bits 0-7 of color and its alpha from bits 8-15.
        /// A zero alpha leaves the whole span unchanged.
        /// </summary>
        internal override void UnregisterIcon(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            byte a, b = (byte) ((color >> 8) & 0xff), c = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                if ((alphas[index + i] != 0) && (b != 0))
                {
                    a = bitmapData[l + i];

                    double pa = (alphas[index + i]*b/255.0/255.0);
                    double pp = 1 - pa;

                    a = (byte) (a*pp + c*pa);

                    bitmapData[l + i] = a;
                }
            }
        }
        /// <summary>
        /// Two-byte destination holding a value at 2*i and its alpha at 2*i + 1, blended with
        /// two-byte sources laid out the same way.
        /// </summary>
        internal override void ReduceTeltanex(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, d;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    c = colors[index1 + 2*i + 1];
                    if (c != 0)
                    {
                        d = colors[index1 + 2*i];
                        b = bitmapData[l + 2*i];
                        a = bitmapData[l + 2*i + 1];

                        double pa = alphas[index2 + i]*c/255.0/255.0;

                        // Applies the same union-alpha rescaling as the four-channel overloads,
                        // here to the single value channel.
                        if (a != 0xff)
                        {
                            double pb = (a/255.0);
                            pb = pb + pa - pb*pa;
                            a = (byte) (pb*255.0);
                            pa = pa/pb;
                        }
                        double pp = 1 - pa;

                        b = (byte) (b*pp + d*pa);

                        bitmapData[l + 2*i] = b;
                        bitmapData[l + 2*i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form that uses bits 0-7 as the value and bits 8-15 as its alpha.
        /// </summary>
        internal override void ReduceTeltanex(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            byte a, b, c = (byte) ((color >> 8) & 0xff), d = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                if ((alphas[index + i] != 0) && (c != 0))
                {
                    b = bitmapData[l + 2*i];
                    a = bitmapData[l + 2*i + 1];

                    double pa = (alphas[index + i]*c/255.0/255.0);
                    if (a != 0xff)
                    {
                        double pb = (a/255.0);
                        pb = pb + pa - pb*pa;
                        a = (byte) (pb*255.0);
                        pa = pa/pb;
                    }
                    double pp = 1 - pa;

                    b = (byte) (b*pp + d*pa);

                    bitmapData[l + 2*i] = b;
                    bitmapData[l + 2*i + 1] = a;
                }
            }
        }
        /// <summary>
        /// Three-byte destination with no alpha, blended from four-byte sources. Source bytes 0-2
        /// map to destination bytes 0-2, and source byte 3 is the alpha.
        /// </summary>
        internal override void ProcessToolbar(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, sa, sb, sc, sd;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    sa = colors[index1 + 4*i + 3];
                    if (sa != 0)
                    {
                        sb = colors[index1 + 4*i];
                        sc = colors[index1 + 4*i + 1];
                        sd = colors[index1 + 4*i + 2];

                        a = bitmapData[l + 3*i];
                        b = bitmapData[l + 3*i + 1];
                        c = bitmapData[l + 3*i + 2];

                        // With no destination alpha there is no rescaling. For example, coverage
                        // 255 and source alpha 128 give pa of about 0.5, so each byte moves
                        // roughly halfway toward the source.
                        double pa = alphas[index2 + i]*sa/255.0/255.0;

                        double pp = 1 - pa;

                        c = (byte) (c*pp + sd*pa);
                        b = (byte) (b*pp + sc*pa);
                        a = (byte) (a*pp + sb*pa);

                        bitmapData[l + 3*i] = a;
                        bitmapData[l + 3*i + 1] = b;
                        bitmapData[l + 3*i + 2] = c;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form: bits 16-23, 8-15 and 0-7 go to destination bytes 0, 1 and 2, and bits
        /// 24-31 are the alpha.
        /// </summary>
        internal override void ProcessToolbar(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            byte a, b, c,
                sa = (byte) ((color >> 24) & 0xff),
                sb = (byte) ((color >> 16) & 0xff),
                sc = (byte) ((color >> 8) & 0xff),
                sd = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                if ((alphas[index + i] != 0) && (sa != 0))
                {
                    a = bitmapData[l + 3*i];
                    b = bitmapData[l + 3*i + 1];
                    c = bitmapData[l + 3*i + 2];

                    double pa = (alphas[index + i]*sa/255.0/255.0);
                    double pp = 1 - pa;

                    c = (byte) (c*pp + sd*pa);
                    b = (byte) (b*pp + sc*pa);
                    a = (byte) (a*pp + sb*pa);

                    bitmapData[l + 3*i] = a;
                    bitmapData[l + 3*i + 1] = b;
                    bitmapData[l + 3*i + 2] = c;
                }
            }
        }
    }
}
