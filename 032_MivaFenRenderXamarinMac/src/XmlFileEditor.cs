/*
 * Blends a source color into a destination pixel span under a per-pixel coverage mask, in several
 * pixel layouts. Each overload walks count pixels. It skips pixels whose coverage or
 * coverage-scaled source alpha is zero, and premultiplies source channels by that alpha. It then
 * combines them with the destination channels using the screen formula a + b − a·b/255. RemovePane
 * handles four-channel destinations (packed ARGB ints or RGBA bytes), SplitCommand handles
 * three-byte RGB destinations with no alpha, and CloneOptions handles one-byte gray destinations.
 * Each comes in two forms, taking either a per-pixel source array or one packed source color
 * repeated across the span.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Resources;
using MivaFen.Rendering.Resources.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields, so every result depends only on the arguments, and each call writes only
    /// the dest elements of pixels it does not skip.
    /// </summary>
    internal class XmlFileEditor : DirectoryAttribute
    {
        public XmlFileEditor() { }

        /// <summary>
        /// Blends a per-pixel ARGB int source, read from pd starting at sod, into an ARGB int
        /// destination starting at sps, one int per pixel. Coverage has one byte per pixel starting
        /// at coverageIndex, so each array needs count elements past its offset.
        /// </summary>
        internal override void RemovePane(int[] dest, int sps, int count, int[] pd, int sod, byte[] coverage, int coverageIndex)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ir, ig, ib;
            byte tr, tg, tb;
            // Pixels are independent, and the same i indexes coverage, pd and dest, so pixel i of
            // each span lines up.
            for (var i = 0; i < count; i++)
            {
                // Zero coverage leaves the destination pixel untouched, and neither pd nor dest is
                // read for it.
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                // The & 0xff after each shift matters for the alpha byte: a pixel with alpha 128
                // or more is a negative int, and >> 24 fills the upper bits with sign bits.
                da = (byte)((pd[sod + i] >> 24) & 0xff);
                dr = (byte)((pd[sod + i] >> 16) & 0xff);
                dg = (byte)((pd[sod + i] >> 8) & 0xff);
                db = (byte)(pd[sod + i] & 0xff);
                // Partial coverage scales all four channels by about coverage/255 using (x*c +
                // 255) >> 8. This keeps 0 at 0 and 255 with coverage 255 at 255; for example, 128
                // with coverage 128 gives (16384 + 255) >> 8 = 64. Full coverage skips the
                // multiply.
                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    dg = (byte)(((dg * coverage[coverageIndex + i] + 0xff) >> 8));
                    db = (byte)(((db * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                // A source that is fully transparent after scaling cannot change the pixel, so the
                // pixel is skipped.
                if (da == 0)
                {
                    continue;
                }

                // Source color is premultiplied by the coverage-scaled alpha with the same
                // rounding multiply.
                ir = (byte)(((dr * da + 0xff) >> 8));
                ig = (byte)(((dg * da + 0xff) >> 8));
                ib = (byte)(((db * da + 0xff) >> 8));

                // Destination channels are unpacked with the same ARGB layout and then
                // premultiplied by the destination's own alpha into tr, tg and tb.
                sa = (byte)((dest[sps + i] >> 24) & 0xff);
                sr = (byte)((dest[sps + i] >> 16) & 0xff);
                sg = (byte)((dest[sps + i] >> 8) & 0xff);
                sb = (byte)(dest[sps + i] & 0xff);

                tr = (byte)(((sr * sa + 0xff) >> 8));
                tg = (byte)(((sg * sa + 0xff) >> 8));
                tb = (byte)(((sb * sa + 0xff) >> 8));

                // Color is combined as screen, ir + tr − ir·tr/255, and alpha as da + sa −
                // da·sa/255. For example, 128 and 128 give 256 − 64 = 192, and 255 with any byte
                // gives 255, so a fully opaque operand saturates the channel.
                sr = (byte)(ir + tr - ((ir * tr + 0xff) >> 8));
                sg = (byte)(ig + tg - ((ig * tg + 0xff) >> 8));
                sb = (byte)(ib + tb - ((ib * tb + 0xff) >> 8));
                sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                // The screened values are packed back as ARGB without dividing by the new alpha.
                // Adding the shifted bytes gives the same bits as OR-ing them, because the byte
                // casts keep each channel under 256.
                dest[sps + i] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
            }
        }

        /// <summary>
        /// Same blend, but one packed ARGB source color pd is used for every pixel instead of a
        /// source array.
        /// </summary>
        internal override void RemovePane(int[] dest, int sps, int count, int pd, byte[] coverage, int coverageIndex)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ir, ig, ib;
            byte tr, tg, tb;

            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                // The source is unpacked per pixel because the coverage step below overwrites
                // these locals for each pixel.
                da = (byte)((pd >> 24) & 0xff);
                dr = (byte)((pd >> 16) & 0xff);
                dg = (byte)((pd >> 8) & 0xff);
                db = (byte)(pd & 0xff);
                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    dg = (byte)(((dg * coverage[coverageIndex + i] + 0xff) >> 8));
                    db = (byte)(((db * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da == 0)
                {
                    continue;
                }

                ir = (byte)(((dr * da + 0xff) >> 8));
                ig = (byte)(((dg * da + 0xff) >> 8));
                ib = (byte)(((db * da + 0xff) >> 8));

                sa = (byte)((dest[sps + i] >> 24) & 0xff);
                sr = (byte)((dest[sps + i] >> 16) & 0xff);
                sg = (byte)((dest[sps + i] >> 8) & 0xff);
                sb = (byte)(dest[sps + i] & 0xff);

                tr = (byte)(((sr * sa + 0xff) >> 8));
                tg = (byte)(((sg * sa + 0xff) >> 8));
                tb = (byte)(((sb * sa + 0xff) >> 8));

                sr = (byte)(ir + tr - ((ir * tr + 0xff) >> 8));
                sg = (byte)(ig + tg - ((ig * tg + 0xff) >> 8));
                sb = (byte)(ib + tb - ((ib * tb + 0xff) >> 8));
                sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                dest[sps + i] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
            }
        }

        /// <summary>
        /// RGBA byte layout with four bytes per pixel in R, G, B, A order for both pd and dest.
        /// Here sps and sod are byte offsets of the first pixel, and each array needs 4*count bytes
        /// past its offset.
        /// </summary>
        internal override void RemovePane(byte[] dest, int sps, int count, byte[] pd, int sod, byte[] coverage, int coverageIndex)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ir, ig, ib;
            byte tr, tg, tb;
            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                dr = pd[sod + 4 * i];
                dg = pd[sod + 4 * i + 1];
                db = pd[sod + 4 * i + 2];
                da = pd[sod + 4 * i + 3];

                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    dg = (byte)(((dg * coverage[coverageIndex + i] + 0xff) >> 8));
                    db = (byte)(((db * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da == 0)
                {
                    continue;
                }

                ir = (byte)(((dr * da + 0xff) >> 8));
                ig = (byte)(((dg * da + 0xff) >> 8));
                ib = (byte)(((db * da + 0xff) >> 8));

                // Destination alpha is the fourth byte, and the combined alpha is written back
                // there alongside the three screened color bytes.
                sr = (dest[sps + 4 * i]);
                sg = (dest[sps + 4 * i + 1]);
                sb = (dest[sps + 4 * i + 2]);
                sa = (dest[sps + 4 * i + 3]);

                tr = (byte)(((sr * sa + 0xff) >> 8));
                tg = (byte)(((sg * sa + 0xff) >> 8));
                tb = (byte)(((sb * sa + 0xff) >> 8));

                sr = (byte)(ir + tr - ((ir * tr + 0xff) >> 8));
                sg = (byte)(ig + tg - ((ig * tg + 0xff) >> 8));
                sb = (byte)(ib + tb - ((ib * tb + 0xff) >> 8));
                sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                dest[sps + 4 * i] = sr;
                dest[sps + 4 * i + 1] = sg;
                dest[sps + 4 * i + 2] = sb;
                dest[sps + 4 * i + 3] = sa;
            }
        }

        /// <summary>
        /// A packed ARGB int source, with alpha in its top byte, is blended into an RGBA byte
        /// destination, which holds alpha in the last byte of each pixel.
        /// </summary>
        internal override void RemovePane(byte[] dest, int sps, int count, int pd, byte[] coverage, int coverageIndex)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte ir, ig, ib;
            byte tr, tg, tb;

            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                da = (byte)((pd >> 24) & 0xff);
                dr = (byte)((pd >> 16) & 0xff);
                dg = (byte)((pd >> 8) & 0xff);
                db = (byte)(pd & 0xff);
                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    dg = (byte)(((dg * coverage[coverageIndex + i] + 0xff) >> 8));
                    db = (byte)(((db * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da == 0)
                {
                    continue;
                }

                ir = (byte)(((dr * da + 0xff) >> 8));
                ig = (byte)(((dg * da + 0xff) >> 8));
                ib = (byte)(((db * da + 0xff) >> 8));

                sr = (byte)((dest[sps + 4 * i]));
                sg = (byte)((dest[sps + 4 * i + 1]));
                sb = (byte)((dest[sps + 4 * i + 2]));
                sa = (byte)(dest[sps + 4 * i + 3]);


                tr = (byte)(((sr * sa + 0xff) >> 8));
                tg = (byte)(((sg * sa + 0xff) >> 8));
                tb = (byte)(((sb * sa + 0xff) >> 8));

                sr = (byte)(ir + tr - ((ir * tr + 0xff) >> 8));
                sg = (byte)(ig + tg - ((ig * tg + 0xff) >> 8));
                sb = (byte)(ib + tb - ((ib * tb + 0xff) >> 8));
                sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                dest[sps + 4 * i] = sr;
                dest[sps + 4 * i + 1] = sg;
                dest[sps + 4 * i + 2] = sb;
                dest[sps + 4 * i + 3] = sa;
            }
        }
        /// <summary>
        /// The destination has three bytes per pixel (R, G, B) and no alpha, so dest needs 3*count
        /// bytes past sps. The source pd is RGBA at four bytes per pixel from sod.
        /// </summary>
        internal override void SplitCommand(byte[] dest, int sps, int count, byte[] pd, int sod, byte[] coverage, int coverageIndex)
        {
            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                // Source bytes are read in R, G, B, A order at 4*i; only the destination stride
                // differs from the RGBA overloads.
                var da = (byte)((pd[sod + 4 * i + 3]));
                var dr = (byte)((pd[sod + 4 * i]));
                var dg = (byte)((pd[sod + 4 * i + 1]));
                var db = (byte)((pd[sod + 4 * i + 2]));

                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    dg = (byte)(((dg * coverage[coverageIndex + i] + 0xff) >> 8));
                    db = (byte)(((db * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da == 0)
                {
                    continue;
                }

                // With no destination alpha, the destination is treated as opaque. (x*255 + 255)
                // >> 8 returns x for every byte x, so tr, tg and tb equal sr, sg and sb.
                var sourceAlpha = (byte)(255);

                var ir = (byte)(((dr * da + 0xff) >> 8));
                var ig = (byte)(((dg * da + 0xff) >> 8));
                var ib = (byte)(((db * da + 0xff) >> 8));

                var sr = (byte)((dest[sps + 3 * i + 0]));
                var sg = (byte)((dest[sps + 3 * i + 1]));
                var sb = (byte)((dest[sps + 3 * i + 2]));

                var tr = (byte)(((sr * sourceAlpha + 0xff) >> 8));
                var tg = (byte)(((sg * sourceAlpha + 0xff) >> 8));
                var tb = (byte)(((sb * sourceAlpha + 0xff) >> 8));

                // Only color is screened; no alpha is accumulated or written for this layout.
                sr = (byte)(ir + tr - ((ir * tr + 0xff) >> 8));
                sg = (byte)(ig + tg - ((ig * tg + 0xff) >> 8));
                sb = (byte)(ib + tb - ((ib * tb + 0xff) >> 8));

                dest[sps + 3 * i + 0] = sr;
                dest[sps + 3 * i + 1] = sg;
                dest[sps + 3 * i + 2] = sb;
            }
        }
        /// <summary>
        /// One packed ARGB source color is used for every pixel of a three-byte RGB destination;
        /// otherwise the steps match the array overload above.
        /// </summary>
        internal override void SplitCommand(byte[] dest, int sps, int count, int pd, byte[] coverage, int coverageIndex)
        {
            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                var da = (byte)((pd >> 24) & 0xff);
                var dr = (byte)((pd >> 16) & 0xff);
                var dg = (byte)((pd >> 8) & 0xff);
                var db = (byte)(pd & 0xff);

                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    dg = (byte)(((dg * coverage[coverageIndex + i] + 0xff) >> 8));
                    db = (byte)(((db * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da == 0)
                {
                    continue;
                }

                var sourceAlpha = (byte)(255);

                var ir = (byte)(((dr * da + 0xff) >> 8));
                var ig = (byte)(((dg * da + 0xff) >> 8));
                var ib = (byte)(((db * da + 0xff) >> 8));

                var sr = (byte)((dest[sps + 3 * i + 0]));
                var sg = (byte)((dest[sps + 3 * i + 1]));
                var sb = (byte)((dest[sps + 3 * i + 2]));

                var tr = (byte)(((sr * sourceAlpha + 0xff) >> 8));
                var tg = (byte)(((sg * sourceAlpha + 0xff) >> 8));
                var tb = (byte)(((sb * sourceAlpha + 0xff) >> 8));

                sr = (byte)(ir + tr - ((ir * tr + 0xff) >> 8));
                sg = (byte)(ig + tg - ((ig * tg + 0xff) >> 8));
                sb = (byte)(ib + tb - ((ib * tb + 0xff) >> 8));

                dest[sps + 3 * i + 0] = sr;
                dest[sps + 3 * i + 1] = sg;
                dest[sps + 3 * i + 2] = sb;
            }
        }
        /// <summary>
        /// Gray destination with one byte per pixel. The source pd has two bytes per pixel, gray
        /// then alpha, starting at sod, so pd needs 2*count bytes past sod.
        /// </summary>
        internal override void CloneOptions(byte[] dest, int sps, int count, byte[] pd, int sod, byte[] coverage, int coverageIndex)
        {
            // The destination has no alpha, so it is treated as opaque and ta equals sd, as in the
            // RGB case.
            var sa = (byte)(0xff);
            byte ta, dr, sd;
            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                var ii = 2 * i;
                var drla = pd[sod + ii];
                var da2 = pd[sod + ii + 1];
                if (coverage[coverageIndex + i] < 255)
                {
                    drla = (byte)(((drla * coverage[coverageIndex + i] + 0xff) >> 8));
                    da2 = (byte)(((da2 * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da2 == 0)
                {
                    continue;
                }

                // Gray is premultiplied by the coverage-scaled alpha and then screened with the
                // destination. For example, drla 255 and da2 128 give dr 128, and a destination of
                // 128 becomes 128 + 128 − 64 = 192.
                dr = (byte)(((drla * da2 + 0xff) >> 8));

                sd = dest[sps + i];
                ta = (byte)(((sd * sa + 0xff) >> 8));

                var da3 = (byte)(dr + ta - ((dr * ta + 0xff) >> 8));

                dest[sps + i] = da3;
            }
        }
        /// <summary>
        /// A single packed source is used for every pixel, with gray in bits 0–7 and alpha in bits
        /// 8–15 of pd; higher bits are ignored.
        /// </summary>
        internal override void CloneOptions(byte[] dest, int sps, int count, int pd, byte[] coverage, int coverageIndex)
        {
            byte sourceAlpha = (byte)(0xff), ta, dr, da, sd;
            for (var i = 0; i < count; i++)
            {
                var mask = coverage[coverageIndex + i];
                if (mask == 0)
                {
                    continue;
                }

                da = (byte)((pd >> 8) & 0xff);
                dr = (byte)((pd & 255));
                if (coverage[coverageIndex + i] < 255)
                {
                    dr = (byte)(((dr * coverage[coverageIndex + i] + 0xff) >> 8));
                    da = (byte)(((da * coverage[coverageIndex + i] + 0xff) >> 8));
                }

                if (da == 0)
                {
                    continue;
                }

                dr = (byte)(((dr * da + 0xff) >> 8));

                sd = dest[sps + i];
                ta = (byte)(((sd * sourceAlpha + 0xff) >> 8));

                // The screened gray is written back into the one destination byte; no alpha is
                // kept for this layout.
                da = (byte)(dr + ta - ((dr * ta + 0xff) >> 8));

                dest[sps + i] = da;
            }
        }
    }



}
