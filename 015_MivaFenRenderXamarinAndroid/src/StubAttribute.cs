/*
 * Composites source pixels onto a destination span in place, using a darken blend that keeps the
 * smaller of the two weighted colour values. It does this through ComponentQueue overrides for
 * packed ARGB ints, RGBA bytes, RGB bytes and one-byte gray. Each method walks captionPosition
 * pixels and skips pixels with zero coverage. Partial coverage scales every source channel, colour
 * and alpha alike, before blending. Each layout has a per-pixel overload that reads a source array
 * and a solid-colour overload that takes one packed int. Math.Min is the only library call, and
 * the class keeps no state between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Stateless darken blender. Unlike the dodge class, it scales the source colour by coverage
    /// along with alpha, so it treats the scaled values as premultiplied.
    /// </summary>
    internal class StubAttribute : ComponentQueue
    {
        public StubAttribute()
        { }
        /// <summary>
        /// Per-pixel ARGB overload. lastNode is the destination from nextReason, lineInstance is
        /// the source from variableCollection, and previousReason holds coverage bytes from
        /// childReason.
        /// </summary>
        internal override void ListPath(int[] lastNode, int nextReason, int captionPosition, int[] lineInstance, int variableCollection, byte[] previousReason, int childReason)
        {
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sa = (byte)((lineInstance[variableCollection + i] >> 24) & 0xff);
                    sr = (byte)((lineInstance[variableCollection + i] >> 16) & 0xff);
                    sg = (byte)((lineInstance[variableCollection + i] >> 8) & 0xff);
                    sb = (byte)((lineInstance[variableCollection + i]) & 0xff);

                    // All four channels scale as (v*c+255)>>8, which keeps colour proportional to
                    // alpha. Example: v=200 and c=128 gives 25855>>8 = 100.
                    if (previousReason[childReason + i] < 255)
                    {
                        sr = (byte)((sr * previousReason[childReason + i] + 255) >> 8);
                        sg = (byte)((sg * previousReason[childReason + i] + 255) >> 8);
                        sb = (byte)((sb * previousReason[childReason + i] + 255) >> 8);
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }
                    // A scaled alpha of zero means the source adds nothing, so the pixel is left
                    // as it was.
                    if (sa != 0)
                    {
                        ba = (byte)((lastNode[nextReason + i] >> 24) & 0xff);
                        lnr = (byte)((lastNode[nextReason + i] >> 16) & 0xff);
                        lng = (byte)((lastNode[nextReason + i] >> 8) & 0xff);
                        lnb = (byte)((lastNode[nextReason + i]) & 0xff);


                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        // Darken: min(sr*ba, lnr*sa) plus the part of each layer the other does
                        // not cover, rounded by +255>>8. Example with sa=ba=255, sr=200, lnr=100:
                        // min(51000, 25500) = 25500, and (25500+255)>>8 = 100, so the darker
                        // destination value wins.
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lng = (byte)((Math.Min(sg * ba, lng * sa) + sg * Ba + lng * Sa + 255) >> 8);
                        lnb = (byte)((Math.Min(sb * ba, lnb * sa) + sb * Ba + lnb * Sa + 255) >> 8);
                        // The alpha union is the same as in the dodge blender: sa + ba -
                        // sa*ba/255, rounded.
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        lastNode[nextReason + i] = (int)((ba << 24) + (lnr << 16) + (lng << 8) + lnb);
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour ARGB overload. variableCollection carries the coverage and previousReason
        /// its offset.
        /// </summary>
        internal override void ListPath(int[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason) {
            // For each point
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    // Unpacked inside the loop because the coverage scaling overwrites all four
                    // channel variables.
                    sa = (byte)((lineInstance >> 24) & 0xff);
                    sr = (byte)((lineInstance >> 16) & 0xff);
                    sg = (byte)((lineInstance >> 8) & 0xff);
                    sb = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sr = (byte)((sr * variableCollection[previousReason + i] + 255) >> 8);
                        sg = (byte)((sg * variableCollection[previousReason + i] + 255) >> 8);
                        sb = (byte)((sb * variableCollection[previousReason + i] + 255) >> 8);
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        ba = (byte)((lastNode[nextReason + i] >> 24) & 0xff);
                        lnr = (byte)((lastNode[nextReason + i] >> 16) & 0xff);
                        lng = (byte)((lastNode[nextReason + i] >> 8) & 0xff);
                        lnb = (byte)((lastNode[nextReason + i]) & 0xff);


                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lng = (byte)((Math.Min(sg * ba, lng * sa) + sg * Ba + lng * Sa + 255) >> 8);
                        lnb = (byte)((Math.Min(sb * ba, lnb * sa) + sb * Ba + lnb * Sa + 255) >> 8);
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        lastNode[nextReason + i] = (int)((ba << 24) + (lnr << 16) + (lng << 8) + lnb);
                    }
                }
            }
        }
        /// <summary>
        /// Per-pixel overload for 4-byte R, G, B, A pixels. Offsets count bytes, so pixel i starts
        /// at offset + 4*i.
        /// </summary>
        internal override void ListPath(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason) {
            // For each point
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sr = lineInstance[variableCollection + 4 * i];
                    sg = lineInstance[variableCollection + 4 * i + 1];
                    sb = lineInstance[variableCollection + 4 * i + 2];
                    sa = lineInstance[variableCollection + 4 * i + 3];

                    if (previousReason[childReason + i] < 255)
                    {
                        sr = (byte)((sr * previousReason[childReason + i] + 255) >> 8);
                        sg = (byte)((sg * previousReason[childReason + i] + 255) >> 8);
                        sb = (byte)((sb * previousReason[childReason + i] + 255) >> 8);
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        // The destination channels and alpha come from the same R, G, B, A byte
                        // order as the source.
                        lnr = lastNode[nextReason + 4 * i];
                        lng = lastNode[nextReason + 4 * i + 1];
                        lnb = lastNode[nextReason + 4 * i + 2];
                        ba = lastNode[nextReason + 4 * i + 3];

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lng = (byte)((Math.Min(sg * ba, lng * sa) + sg * Ba + lng * Sa + 255) >> 8);
                        lnb = (byte)((Math.Min(sb * ba, lnb * sa) + sb * Ba + lnb * Sa + 255) >> 8);
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        // All four bytes are stored, including the combined alpha.
                        lastNode[nextReason + 4 * i] = lnr;
                        lastNode[nextReason + 4 * i + 1] = lng;
                        lastNode[nextReason + 4 * i + 2] = lnb;
                        lastNode[nextReason + 4 * i + 3] = ba;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour overload for RGBA bytes. The colour arrives as an ARGB int but is stored
        /// byte-wise.
        /// </summary>
        internal override void ListPath(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason) {
            // For each point
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    sa = (byte)((lineInstance >> 24) & 0xff);
                    sr = (byte)((lineInstance >> 16) & 0xff);
                    sg = (byte)((lineInstance >> 8) & 0xff);
                    sb = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sr = (byte)((sr * variableCollection[previousReason + i] + 255) >> 8);
                        sg = (byte)((sg * variableCollection[previousReason + i] + 255) >> 8);
                        sb = (byte)((sb * variableCollection[previousReason + i] + 255) >> 8);
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + 4 * i];
                        lng = lastNode[nextReason + 4 * i + 1];
                        lnb = lastNode[nextReason + 4 * i + 2];
                        ba = lastNode[nextReason + 4 * i + 3];

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lng = (byte)((Math.Min(sg * ba, lng * sa) + sg * Ba + lng * Sa + 255) >> 8);
                        lnb = (byte)((Math.Min(sb * ba, lnb * sa) + sb * Ba + lnb * Sa + 255) >> 8);
                        ba = (byte)(sa + ba - ((sa * ba + 255) >> 8));
                        lastNode[nextReason + 4 * i] = lnr;
                        lastNode[nextReason + 4 * i + 1] = lng;
                        lastNode[nextReason + 4 * i + 2] = lnb;
                        lastNode[nextReason + 4 * i + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA source onto a 3-byte RGB destination, so destination pixel i starts at nextReason +
        /// 3*i.
        /// </summary>
        internal override void PublishWindow(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason) {
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;
            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sr = lineInstance[variableCollection + 4 * i];
                    sg = lineInstance[variableCollection + 4 * i + 1];
                    sb = lineInstance[variableCollection + 4 * i + 2];
                    sa = lineInstance[variableCollection + 4 * i + 3];

                    if (previousReason[childReason + i] < 255)
                    {
                        sr = (byte)((sr * previousReason[childReason + i] + 255) >> 8);
                        sg = (byte)((sg * previousReason[childReason + i] + 255) >> 8);
                        sb = (byte)((sb * previousReason[childReason + i] + 255) >> 8);
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + 3 * i];
                        lng = lastNode[nextReason + 3 * i + 1];
                        lnb = lastNode[nextReason + 3 * i + 2];
                        // The destination is treated as opaque and has no alpha byte, so Ba is 0
                        // and the formula keeps only min(s*255, d*sa) + d*(255-sa).
                        ba = 255;

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lng = (byte)((Math.Min(sg * ba, lng * sa) + sg * Ba + lng * Sa + 255) >> 8);
                        lnb = (byte)((Math.Min(sb * ba, lnb * sa) + sb * Ba + lnb * Sa + 255) >> 8);
                        // Only the three colour bytes are written; there is no alpha to update.
                        lastNode[nextReason + 3 * i] = lnr;
                        lastNode[nextReason + 3 * i + 1] = lng;
                        lastNode[nextReason + 3 * i + 2] = lnb;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour overload for an opaque RGB destination, with coverage taken from
        /// variableCollection starting at previousReason.
        /// </summary>
        internal override void PublishWindow(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason) {
            byte lnr, lng, lnb, sa, sr, sg, sb, ba;
            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    sa = (byte)((lineInstance >> 24) & 0xff);
                    sr = (byte)((lineInstance >> 16) & 0xff);
                    sg = (byte)((lineInstance >> 8) & 0xff);
                    sb = (byte)((lineInstance) & 0xff);

                    if (variableCollection[previousReason + i] < 255)
                    {
                        sr = (byte)((sr * variableCollection[previousReason + i] + 255) >> 8);
                        sg = (byte)((sg * variableCollection[previousReason + i] + 255) >> 8);
                        sb = (byte)((sb * variableCollection[previousReason + i] + 255) >> 8);
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + 3 * i];
                        lng = lastNode[nextReason + 3 * i + 1];
                        lnb = lastNode[nextReason + 3 * i + 2];
                        ba = 255;

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lng = (byte)((Math.Min(sg * ba, lng * sa) + sg * Ba + lng * Sa + 255) >> 8);
                        lnb = (byte)((Math.Min(sb * ba, lnb * sa) + sb * Ba + lnb * Sa + 255) >> 8);
                        lastNode[nextReason + 3 * i] = lnr;
                        lastNode[nextReason + 3 * i + 1] = lng;
                        lastNode[nextReason + 3 * i + 2] = lnb;
                    }
                }
            }
        }
        /// <summary>
        /// Gray overload. The source has 2 bytes per pixel (gray, then alpha), and the destination
        /// has 1 gray byte per pixel.
        /// </summary>
        internal override void DetachAction(byte[] lastNode, int nextReason, int captionPosition, byte[] lineInstance, int variableCollection, byte[] previousReason, int childReason) {
            // ba stays 255 throughout, since the gray destination has no alpha byte.
            byte ba = 255, lnr, sa, sr;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (previousReason[childReason + i] != 0)
                {
                    sr = lineInstance[variableCollection + 2 * i];
                    sa = lineInstance[variableCollection + 2 * i + 1];

                    // Gray and alpha are both scaled by coverage, as in the colour variants in
                    // this class.
                    if (previousReason[childReason + i] < 255)
                    {
                        sr = (byte)((sr * previousReason[childReason + i] + 255) >> 8);
                        sa = (byte)((sa * previousReason[childReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        lnr = lastNode[nextReason + i];

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        // With ba=255 this reduces to (min(sr*255, lnr*sa) + lnr*(255-sa) +
                        // 255)>>8. Example: sr=50, sa=128, lnr=200 gives min(12750, 25600) =
                        // 12750, plus 25400 and 255, and 38405>>8 = 150.
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lastNode[nextReason + i] = lnr;
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray overload. Alpha comes from bits 8-15 of lineInstance and gray from bits 0-7.
        /// </summary>
        internal override void DetachAction(byte[] lastNode, int nextReason, int captionPosition, int lineInstance, byte[] variableCollection, int previousReason) {
            byte ba = 255, lnr, sa, sr;

            for (int i = 0; i < captionPosition; ++i)
            {
                if (variableCollection[previousReason + i] != 0)
                {
                    // Read again for each pixel, because the coverage step overwrites sr and sa.
                    sa = (byte)((lineInstance >> 8) & 0xff);
                    sr = (byte)((lineInstance) & 0xff);

                    // Gray and alpha are scaled by coverage, as in the per-pixel gray variant.
                    if (variableCollection[previousReason + i] < 255)
                    {
                        sr = (byte)((sr * variableCollection[previousReason + i] + 255) >> 8);
                        sa = (byte)((sa * variableCollection[previousReason + i] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The destination gray byte is read only after the alpha check, so pixels
                        // with no effective coverage are never touched.
                        lnr = lastNode[nextReason + i];

                        // blend signal and background image
                        byte Ba = (byte)(255 - ba);
                        byte Sa = (byte)(255 - sa);
                        lnr = (byte)((Math.Min(sr * ba, lnr * sa) + sr * Ba + lnr * Sa + 255) >> 8);
                        lastNode[nextReason + i] = lnr;
                    }
                }
            }
        }
    }
}
