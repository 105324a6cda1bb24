/*
 * Composites source pixels onto a destination in place under a per-pixel mask using the lighten
 * formula. It handles four-channel int or byte pixels, three-byte destinations without alpha,
 * one-byte gray destinations and two-byte gray-plus-alpha destinations. Each method multiplies the
 * mask into source alpha only and skips pixels whose mask or resulting alpha is zero. It
 * premultiplies both colors by their alphas, then applies max(Sc·Da, Dc·Sa) + Sc(1−Da) + Dc(1−Sa)
 * per channel. Where the destination carries alpha, it becomes sa + a − sa·a/255; channel
 * positions come from EmulatorType.
 */
using System;
using System.Linq;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Stateless; each override writes only into the destination range it is given and leaves
    /// pixels with a zero mask or zero masked alpha unchanged.
    /// </summary>
    internal class ProjectLoader : ResourceContext
    {
    public ProjectLoader() : base()
    { }

        /// <summary>
        /// Packed-int pixels on both sides, alpha in bits 24-31 with red, green and blue below;
        /// every array must hold length entries past its offset.
        /// </summary>
        internal override void AddMenu(int[] destination, int destinationOffset, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb, dr, dg, db,
                 idr, idg, idb,
                 ifa, i2fa;

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((source[sourceOffset + i] >> (int)EmulatorType.activeFilter * 8) & 0xff);
                    sr = (byte)((source[sourceOffset + i] >> (int)EmulatorType.firstContainer * 8) & 0xff);
                    sg = (byte)((source[sourceOffset + i] >> (int)EmulatorType.lastSession * 8) & 0xff);
                    sb = (byte)((source[sourceOffset + i] >> (int)EmulatorType.firstLock * 8) & 0xff);

                    // Partial coverage scales only alpha here; the color channels pick up the mask
                    // through sa in the premultiply below.
                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        // Premultiplies the source color by masked alpha with (x*sa+255)>>8;
                        // sr=200 and sa=128 give (25600+255)>>8 = 100.
                        idr = (byte)((sr * sa + 255) >> 8);
                        idg = (byte)((sg * sa + 255) >> 8);
                        idb = (byte)((sb * sa + 255) >> 8);

                        a = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.activeFilter * 8) & 0xff);
                        b = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstContainer * 8) & 0xff);
                        c = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.lastSession * 8) & 0xff);
                        d = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstLock * 8) & 0xff);

                        // The destination color is premultiplied by its own alpha the same way, so
                        // both terms of the max are on one scale.
                        dr = (byte)((b * a + 255) >> 8);
                        dg = (byte)((c * a + 255) >> 8);
                        db = (byte)((d * a + 255) >> 8);

                        // ifa and i2fa are the inverse source and destination alphas, weighting
                        // the share of each color the other layer does not cover.
                        ifa = (byte)(255 - sa);
                        i2fa = (byte)(255 - a);

                        // Worked with a=255 and sa=128: idr=100 and dr=b=50 give (max(25500, 6400)
                        // + 0 + 50*127 + 255)>>8 = 32105>>8 = 125.
                        b = (byte)((Math.Max(idr * a, dr * sa) + idr * i2fa + dr * ifa + 255) >> 8);
                        c = (byte)((Math.Max(idg * a, dg * sa) + idg * i2fa + dg * ifa + 255) >> 8);
                        d = (byte)((Math.Max(idb * a, db * sa) + idb * i2fa + db * ifa + 255) >> 8);
                        // Alpha is updated after the channels because the lines above still need
                        // the old destination alpha.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        destination[destinationOffset + i] = ((int)a << 24) + (b << 16) + (c << 8) + (d << 0);
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Single-color form: red, green and blue are taken once before the loop with fixed shifts
        /// 16, 8 and 0, while alpha is read again on each covered pixel.
        /// </summary>
        internal override void AddMenu(int[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb, dr, dg, db,
                 idr, idg, idb,
                 ifa, i2fa;
            sr = (byte)((color >> 16) & 0xff);
            sg = (byte)((color >> 8) & 0xff);
            sb = (byte)((color >> 0) & 0xff);

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((color >> (int)EmulatorType.activeFilter * 8) & 0xff);
                    // A partial mask overwrites sa, which is why alpha is extracted from color
                    // inside the loop.
                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sr * sa + 255) >> 8);
                        idg = (byte)((sg * sa + 255) >> 8);
                        idb = (byte)((sb * sa + 255) >> 8);

                        a = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.activeFilter * 8) & 0xff);
                        b = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstContainer * 8) & 0xff);
                        c = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.lastSession * 8) & 0xff);
                        d = (byte)((destination[destinationOffset + i] >> (int)EmulatorType.firstLock * 8) & 0xff);

                        dr = (byte)((b * a + 255) >> 8);
                        dg = (byte)((c * a + 255) >> 8);
                        db = (byte)((d * a + 255) >> 8);

                        ifa = (byte)(255 - sa);
                        i2fa = (byte)(255 - a);

                        b = (byte)((Math.Max(idr * a, dr * sa) + idr * i2fa + dr * ifa + 255) >> 8);
                        c = (byte)((Math.Max(idg * a, dg * sa) + idg * i2fa + dg * ifa + 255) >> 8);
                        d = (byte)((Math.Max(idb * a, db * sa) + idb * i2fa + db * ifa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        destination[destinationOffset + i] = ((int)a << 24) + (b << 16) + (c << 8) + (d << 0);
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Four bytes per pixel in both arrays at offset + 4*i, with enum values as byte indices: 0
        /// red, 1 green, 2 blue, 3 alpha. The mask is indexed once per pixel.
        /// </summary>
        internal override void AddMenu(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb, dr, dg, db,
                 idr, idg, idb,
                 ifa, i2fa;

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sr = source[sourceOffset + 4 * i + (int)EmulatorType.firstLock];
                    sg = source[sourceOffset + 4 * i + (int)EmulatorType.lastSession];
                    sb = source[sourceOffset + 4 * i + (int)EmulatorType.firstContainer];
                    sa = source[sourceOffset + 4 * i + (int)EmulatorType.activeFilter];

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sr * sa + 255) >> 8);
                        idg = (byte)((sg * sa + 255) >> 8);
                        idb = (byte)((sb * sa + 255) >> 8);

                        // Destination channels use the same enum indices as the source, so red
                        // pairs with red.
                        b = destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock];
                        c = destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession];
                        d = destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer];
                        a = destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter];

                        dr = (byte)((b * a + 255) >> 8);
                        dg = (byte)((c * a + 255) >> 8);
                        db = (byte)((d * a + 255) >> 8);

                        ifa = (byte)(255 - sa);
                        i2fa = (byte)(255 - a);

                        b = (byte)((Math.Max(idr * a, dr * sa) + idr * i2fa + dr * ifa + 255) >> 8);
                        c = (byte)((Math.Max(idg * a, dg * sa) + idg * i2fa + dg * ifa + 255) >> 8);
                        d = (byte)((Math.Max(idb * a, db * sa) + idb * i2fa + db * ifa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        // Each channel goes back to the index it was read from.
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock] = b;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession] = c;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer] = d;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter] = a;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Packed color onto a four-byte destination: channels come from the int layout (red at
        /// bits 16-23) and are written to the byte layout (red at index 0).
        /// </summary>
        internal override void AddMenu(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, sa, sr, sg, sb, dr, dg, db,
                 idr, idg, idb,
                 ifa, i2fa;
            sr = (byte)((color >> 16) & 0xff);
            sg = (byte)((color >> 8) & 0xff);
            sb = (byte)((color >> 0) & 0xff);

            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((color >> (int)EmulatorType.activeFilter * 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sr * sa + 255) >> 8);
                        idg = (byte)((sg * sa + 255) >> 8);
                        idb = (byte)((sb * sa + 255) >> 8);

                        b = destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock];
                        c = destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession];
                        d = destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer];
                        a = destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter];

                        dr = (byte)((b * a + 255) >> 8);
                        dg = (byte)((c * a + 255) >> 8);
                        db = (byte)((d * a + 255) >> 8);

                        ifa = (byte)(255 - sa);
                        i2fa = (byte)(255 - a);

                        b = (byte)((Math.Max(idr * a, dr * sa) + idr * i2fa + dr * ifa + 255) >> 8);
                        c = (byte)((Math.Max(idg * a, dg * sa) + idg * i2fa + dg * ifa + 255) >> 8);
                        d = (byte)((Math.Max(idb * a, db * sa) + idb * i2fa + db * ifa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstLock] = b;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.lastSession] = c;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.firstContainer] = d;
                        destination[destinationOffset + 4 * i + (int)EmulatorType.activeFilter] = a;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha, where pixel i spans destinationOffset + 3*i to +2.
        /// With da fixed at 255, i2fa is 0 and dr equals b (b=100 gives (25500+255)&gt;&gt;8 =
        /// 100). Each channel therefore reduces to (max(idr*255, b*sa) + b*(255-sa) +
        /// 255)&gt;&gt;8.
        /// </summary>
        internal override void ReplaceDeployment(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte da = 255, ifa, i2fa;
            byte b, c, d, sa, sr, sg, sb, dr, dg, db, idr, idg, idb;
            /* ASSUMES that destination alpha is implicitly 0xff (the destination has no alpha channel) so we dont calculate effects on the alpha value */
            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sr = source[sourceOffset + 4 * i + (int)EmulatorType.firstLock];
                    sg = source[sourceOffset + 4 * i + (int)EmulatorType.lastSession];
                    sb = source[sourceOffset + 4 * i + (int)EmulatorType.firstContainer];
                    sa = source[sourceOffset + 4 * i + (int)EmulatorType.activeFilter];

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    // A masked alpha of zero leaves all three destination bytes unchanged.
                    if (sa != 0)
                    {
                        idr = (byte)((sr * sa + 255) >> 8);
                        idg = (byte)((sg * sa + 255) >> 8);
                        idb = (byte)((sb * sa + 255) >> 8);

                        // Destination indices are fixed at 0, 1, 2, which are the same positions
                        // the enum gives red, green and blue in the source.
                        b = destination[destinationOffset + 3 * i + 0];
                        c = destination[destinationOffset + 3 * i + 1];
                        d = destination[destinationOffset + 3 * i + 2];

                        dr = (byte)((b * da + 255) >> 8);
                        dg = (byte)((c * da + 255) >> 8);
                        db = (byte)((d * da + 255) >> 8);

                        ifa = (byte)(255 - sa);
                        i2fa = (byte)(255 - da);

                        b = (byte)((Math.Max(idr * da, dr * sa) + idr * i2fa + dr * ifa + 255) >> 8);
                        c = (byte)((Math.Max(idg * da, dg * sa) + idg * i2fa + dg * ifa + 255) >> 8);
                        d = (byte)((Math.Max(idb * da, db * sa) + idb * i2fa + db * ifa + 255) >> 8);

                        // Only color is written back; the destination has no alpha to update.
                        destination[destinationOffset + 3 * i + 0] = b;
                        destination[destinationOffset + 3 * i + 1] = c;
                        destination[destinationOffset + 3 * i + 2] = d;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Packed-color form of the three-byte blend; red, green and blue come once from bits
        /// 16-23, 8-15 and 0-7, and alpha from bits 24-31 per covered pixel.
        /// </summary>
        internal override void ReplaceDeployment(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte da = 255, ifa, i2fa;
            byte b, c, d, sa, dr, dg, db, idr, idg, idb;
            byte sr, sg, sb;
            sr = (byte)((color >> 16) & 0xff);
            sg = (byte)((color >> 8) & 0xff);
            sb = (byte)((color >> 0) & 0xff);
            /* ASSUMES that destination alpha is implicitly 0xff (the destination has no alpha channel) so we dont calculate effects on the alpha value */
            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((color >> (int)EmulatorType.activeFilter * 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sr * sa + 255) >> 8);
                        idg = (byte)((sg * sa + 255) >> 8);
                        idb = (byte)((sb * sa + 255) >> 8);

                        b = destination[destinationOffset + 3 * i + 0];
                        c = destination[destinationOffset + 3 * i + 1];
                        d = destination[destinationOffset + 3 * i + 2];

                        dr = (byte)((b * da + 255) >> 8);
                        dg = (byte)((c * da + 255) >> 8);
                        db = (byte)((d * da + 255) >> 8);

                        ifa = (byte)(255 - sa);
                        i2fa = (byte)(255 - da);

                        b = (byte)((Math.Max(idr * da, dr * sa) + idr * i2fa + dr * ifa + 255) >> 8);
                        c = (byte)((Math.Max(idg * da, dg * sa) + idg * i2fa + dg * ifa + 255) >> 8);
                        d = (byte)((Math.Max(idb * da, db * sa) + idb * i2fa + db * ifa + 255) >> 8);

                        destination[destinationOffset + 3 * i + 0] = b;
                        destination[destinationOffset + 3 * i + 1] = c;
                        destination[destinationOffset + 3 * i + 2] = d;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Gray-plus-alpha source with two bytes per pixel, gray at index 0 (firstLock) and alpha
        /// at index 1 (lastSession). It blends onto a one-byte gray destination at
        /// destinationOffset + i. With da at 255, the result reduces to (max(idr*255, b*sa) +
        /// b*(255-sa) + 255)&gt;&gt;8, where idr is source gray premultiplied by masked alpha.
        /// </summary>
        internal override void IncreaseView(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte da = 255, ifa, i2fa;
            byte b, c, sa, sg, idr;
            /* ASSUMES that destination alpha is implicitly 0xff (Grayscale doesnt support alpha) so we dont calculate effects on the alpha value */
            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sg = source[sourceOffset + 2 * i + (int)EmulatorType.firstLock];
                    sa = source[sourceOffset + 2 * i + (int)EmulatorType.lastSession];

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sg * sa + 255) >> 8);

                        // c premultiplies by the fixed alpha, and (b*255+255)>>8 equals b for
                        // every byte value, so c is simply b.
                        b = destination[destinationOffset + i];
                        c = (byte)((b * da + 255) >> 8);

                        i2fa = (byte)(255 - da);
                        ifa = (byte)(255 - sa);

                        // Worked: gray 200 at alpha 128 gives idr=100, and over destination 50
                        // this yields (25500 + 50*127 + 255)>>8 = 125.
                        b = (byte)((Math.Max(idr * da, c * sa) + idr * i2fa + c * ifa + 255) >> 8);

                        destination[destinationOffset + i] = b;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Packed gray: gray comes from bits 0-7 once and alpha from bits 8-15 through lastSession
        /// on each covered pixel; higher bits of color are not read.
        /// </summary>
        internal override void IncreaseView(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte da = 255, ifa, i2fa;
            byte b, c, sa, sg, idr;
            sg = (byte)((color >> 0) & 0xff);
            /* ASSUMES that destination alpha is implicitly 0xff (Grayscale doesnt support alpha) so we dont calculate effects on the alpha value */
            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa = (byte)((color >> (int)EmulatorType.lastSession * 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sg * sa + 255) >> 8);

                        b = destination[destinationOffset + i];
                        c = (byte)((b * da + 255) >> 8);

                        i2fa = (byte)(255 - da);
                        ifa = (byte)(255 - sa);

                        b = (byte)((Math.Max(idr * da, c * sa) + idr * i2fa + c * ifa + 255) >> 8);

                        destination[destinationOffset + i] = b;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Two bytes per pixel on both sides, gray then alpha. Unlike IncreaseView, the destination
        /// alpha is real, so destination gray is premultiplied by it and a new alpha is stored at
        /// index 1.
        /// </summary>
        internal override void ClearAction(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, b, c, ifa, i2fa;
            byte sa, sg, idr;
            /* source and destination intensities are first combined with their alpha,
               then the resulting intensity and alpha value are both written back */
            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sg = source[sourceOffset + 2 * i + (int)EmulatorType.firstLock];
                    sa = source[sourceOffset + 2 * i + (int)EmulatorType.lastSession];

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        // Source gray premultiplied by masked alpha.
                        idr = (byte)((sg * sa + 255) >> 8);

                        b = destination[destinationOffset + 2 * i + 0];
                        a = destination[destinationOffset + 2 * i + 1];

                        // With destination alpha 0, c is 0 and i2fa is 255, so the new gray equals
                        // idr and the new alpha equals sa.
                        c = (byte)((b * a + 255) >> 8);

                        i2fa = (byte)(255 - a);
                        ifa = (byte)(255 - sa);

                        b = (byte)((Math.Max(idr * a, c * sa) + idr * i2fa + c * ifa + 255) >> 8);
                        // Alpha is updated after the gray because the blend above must use the old
                        // destination alpha; sa=128 over a=128 gives 192.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        destination[destinationOffset + 2 * i + 0] = b;
                        destination[destinationOffset + 2 * i + 1] = a;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Packed color onto two-byte gray-plus-alpha pixels; gray is read from bits 0-7 once and
        /// alpha from bits 8-15 on each covered pixel.
        /// </summary>
        internal override void ClearAction(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, ifa, i2fa;
            byte sa, sg, idr;
            sg = (byte)((color >> 0) & 0xff);

            /* source and destination intensities are first combined with their alpha,
               then the resulting intensity and alpha value are both written back */
            int i = 0;
            while (i < length)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Read again on each covered pixel because a partial mask overwrites sa just
                    // below.
                    sa = (byte)((color >> (int)EmulatorType.lastSession * 8) & 0xff);

                    if (mask[maskOffset + i] < 255)
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                    if (sa != 0)
                    {
                        idr = (byte)((sg * sa + 255) >> 8);

                        b = destination[destinationOffset + 2 * i + 0];
                        a = destination[destinationOffset + 2 * i + 1];

                        c = (byte)((b * a + 255) >> 8);

                        i2fa = (byte)(255 - a);
                        ifa = (byte)(255 - sa);

                        b = (byte)((Math.Max(idr * a, c * sa) + idr * i2fa + c * ifa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        destination[destinationOffset + 2 * i + 0] = b;
                        destination[destinationOffset + 2 * i + 1] = a;
                    }
                }

                ++i;
            }
        }
    }
}
