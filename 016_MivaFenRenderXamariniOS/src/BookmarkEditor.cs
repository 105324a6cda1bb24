/*
 * Blends a run of source pixels into a destination run in place with a lighten rule. It covers
 * five pixel layouts: packed ARGB ints, RGBA bytes, RGB bytes over an opaque destination, single
 * opaque bytes, and value/alpha byte pairs. Each layout has one overload that reads a per-pixel
 * source buffer and one that takes a single packed colour. Every overload walks nodeAvailable
 * pixels and skips those whose coverage byte or scaled source alpha is zero. It premultiplies,
 * keeps the larger cross product plus each layer's uncovered share, and stores the union alpha
 * where the destination has one. The overloads share no state and can be called in any order.
 */
using System;
using MivaFen.Core;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields. Each override reads only its arguments and writes only its destination
    /// range, so an instance carries nothing between calls.
    /// </summary>
    class BookmarkEditor : PageInfo
	{
		public BookmarkEditor ()
		{
		}

        /// <summary>
        /// Packed-int overload. Pixel i of lineList, from rootManager, is blended into pixel i of
        /// wrapperPosition, from managerHeader, weighted by coverage byte rootId[captionID + i].
        /// Each int holds alpha in bits 24-31, then red, green and blue. Indices are not
        /// range-checked here, so an index past the end throws IndexOutOfRangeException. A
        /// nodeAvailable of zero or less writes nothing.
        /// </summary>
        internal override void ShowClient(int[] wrapperPosition, int managerHeader, int nodeAvailable, int[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            {
                // r, g and b are reused in three roles: first the straight destination channels,
                // then the premultiplied blend sum, then the final straight value.
                byte a, r, g, b, sa, sr, sg, sb, mr, mg, mb, premultiplesr, premultiplesg, premultiplesb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    // A zero coverage byte leaves the destination pixel exactly as it was.
                    if (rootId[captionID + i] != 0)
                    {
                        // The & 0xFF drops the sign bits that >> copies in when the top byte is
                        // 128 or more, so each value is in 0-255 before the cast.
                        sa = (byte)((lineList[rootManager + i] >> 24) & 0xFF);
                        sr = (byte)((lineList[rootManager + i] >> 16) & 0xFF);
                        sg = (byte)((lineList[rootManager + i] >> 8) & 0xFF);
                        sb = (byte)(lineList[rootManager + i] & 0xFF);
                        // Coverage scales only the source alpha here. For example, sa 200 at
                        // coverage 128 gives (25600 + 255) >> 8 = 100. At coverage 255 the product
                        // would return sa unchanged, so the step is skipped.
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255) >> 8);
                        }
                        // A source that ends fully transparent changes nothing. This check also
                        // guarantees that the union alpha later used as a divisor is at least 1.
                        if (sa != 0)
                        {
                            // Premultiplies the source by its coverage-scaled alpha, using +255 >>
                            // 8 in place of dividing by 255. For example, sr 200 at sa 128 gives
                            // (25600 + 255) >> 8 = 100.
                            mr = (byte)(((sr * sa) + 255) >> 8);
                            mg = (byte)(((sg * sa) + 255) >> 8);
                            mb = (byte)(((sb * sa) + 255) >> 8);

                            a = (byte)((wrapperPosition[managerHeader + i] >> 24) & 0xFF);
                            r = (byte)((wrapperPosition[managerHeader + i] >> 16) & 0xFF);
                            g = (byte)((wrapperPosition[managerHeader + i] >> 8) & 0xFF);
                            b = (byte)(wrapperPosition[managerHeader + i] & 0xFF);

                            // The destination is premultiplied by its own alpha so both layers
                            // enter the blend in the same form. With a = 0 all three values become
                            // 0.
                            premultiplesr = (byte)(((r * a) + 255) >> 8);
                            premultiplesg = (byte)(((g * a) + 255) >> 8);
                            premultiplesb = (byte)(((b * a) + 255) >> 8);

                            // inversesa holds 255 minus the destination alpha, and inversedsa
                            // holds 255 minus the source alpha. Each weights the opposite layer's
                            // colour where this layer is absent.
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            // Max(mr*a, premultiplied dest*sa) picks the lighter colour where both
                            // layers overlap. The other terms add each layer where the other is
                            // absent, and +255 >>8 rescales. The result is premultiplied, so it is
                            // divided by the new alpha before it is stored.
                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255) >> 8);
                            // Worked example: opaque source red 200 over opaque destination red
                            // 100. The premultiplied values stay 200 and 100, both inverse weights
                            // are 0, and (max(51000, 25500) + 255) >> 8 gives 200.
                            g = (byte)((Math.Max((mg * a), ((premultiplesg) * sa)) + (mg * inversesa) + (premultiplesg * inversedsa) + 255) >> 8);
                            b = (byte)((Math.Max((mb * a), ((premultiplesb) * sa)) + (mb * inversesa) + (premultiplesb * inversedsa) + 255) >> 8);

                            // Union alpha sa + a - sa*a/255, rounded. With a = 0 it gives sa, and
                            // with either alpha at 255 it gives 255. The subtracted product never
                            // exceeds a, so the result is at least sa and therefore at least 1,
                            // which keeps the divisions below from dividing by zero.
                            a = (byte)(sa + a - ((sa * a + 255) >> 8));
                            // Converts back to straight colour, adding a / 2 to round to nearest.
                            // Min caps the quotient at 255 so the byte cast cannot wrap.
                            // Continuing the example, (200*255 + 127) / 255 = 200.
                            r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                            g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                            b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                            // Repacks in the same ARGB order it was read. An alpha of 128 or more
                            // makes the stored int negative, and the masked unpacking reads that
                            // back correctly.
                            wrapperPosition[managerHeader + i] = ((a << 24) + (r << 16) + (g << 8) + b);
                        }
                    }
                }
            } 
        }

		
        /// <summary>
        /// Solid-colour overload for packed ints. lineList is one ARGB colour applied to every
        /// pixel, and the coverage bytes come from rootManager starting at rootId.
        /// </summary>
        internal override void ShowClient(int[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a, r, g, b, sa, sr, sg, sb, mr, mg, mb, premultiplesr, premultiplesg, premultiplesb;
            // The colour channels do not change between pixels, so they are split out once before
            // the loop.
            byte srx = (byte)((lineList >> 16) & 0xFF);
            byte sgx = (byte)((lineList >> 8) & 0xFF);
            byte sbx = (byte)(lineList & 0xFF);
            {
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        // Alpha is read from lineList again on each pixel because the coverage
                        // scaling below overwrites sa for the pixel it handles.
                        sa = (byte)((lineList >> 24) & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((srx * sa) + 255) >> 8);
                            mg = (byte)(((sgx * sa) + 255) >> 8);
                            mb = (byte)(((sbx * sa) + 255) >> 8);

                            a = (byte)((wrapperPosition[managerHeader + i] >> 24) & 0xFF);
                            r = (byte)((wrapperPosition[managerHeader + i] >> 16) & 0xFF);
                            g = (byte)((wrapperPosition[managerHeader + i] >> 8) & 0xFF);
                            b = (byte)(wrapperPosition[managerHeader + i] & 0xFF);

                            premultiplesr = (byte)(((r * a) + 255) >> 8);
                            premultiplesg = (byte)(((g * a) + 255) >> 8);
                            premultiplesb = (byte)(((b * a) + 255) >> 8);

                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            // Same lighten combination as the buffer overload, with the colour's
                            // fixed channels premultiplied by this pixel's scaled alpha.
                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255) >> 8);
                            g = (byte)((Math.Max((mg * a), ((premultiplesg) * sa)) + (mg * inversesa) + (premultiplesg * inversedsa) + 255) >> 8);
                            b = (byte)((Math.Max((mb * a), ((premultiplesb) * sa)) + (mb * inversesa) + (premultiplesb * inversedsa) + 255) >> 8);

                            a = (byte)(sa + a - ((sa * a + 255) >> 8));
                            r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                            g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                            b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                            wrapperPosition[managerHeader + i] = ((a << 24) + (r << 16) + (g << 8) + b);
                        }
                    }
                }
            } 
        }
        /// <summary>
        /// RGBA byte overload. Each pixel takes four bytes in red, green, blue, alpha order, so
        /// pixel i starts at offset + 4*i in both wrapperPosition and lineList. rootId still holds
        /// one coverage byte per pixel.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            {
                byte a, r, g, b, sa, sr, sg, sb, mr, mg, mb, premultiplesr, premultiplesg, premultiplesb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootId[captionID + i] != 0)
                    {
                        sr = lineList[rootManager + 4 * i];
                        sg = lineList[rootManager + 4 * i + 1];
                        sb = lineList[rootManager + 4 * i + 2];
                        sa = lineList[rootManager + 4 * i + 3];
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((sr * sa) + 255) >> 8);
                            mg = (byte)(((sg * sa) + 255) >> 8);
                            mb = (byte)(((sb * sa) + 255) >> 8);

                            r = wrapperPosition[managerHeader + 4 * i];
                            g = wrapperPosition[managerHeader + 4 * i + 1];
                            b = wrapperPosition[managerHeader + 4 * i + 2];
                            a = wrapperPosition[managerHeader + 4 * i + 3];

                            premultiplesr = (byte)(((r * a) + 255)>>8);
                            premultiplesg = (byte)(((g * a) + 255)>>8);
                            premultiplesb = (byte)(((b * a) + 255)>>8);

                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            // The blend, union alpha and un-premultiply steps match the packed-int
                            // overload step for step. Only the reads and writes differ.
                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255) >> 8);
                            g = (byte)((Math.Max((mg * a), ((premultiplesg) * sa)) + (mg * inversesa) + (premultiplesg * inversedsa) + 255) >> 8);
                            b = (byte)((Math.Max((mb * a), ((premultiplesb) * sa)) + (mb * inversesa) + (premultiplesb * inversedsa) + 255) >> 8);

                            a = (byte)(sa + a - ((sa * a + 255) >> 8));
                            r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                            g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                            b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                            // Results overwrite the same four bytes they were read from, in the
                            // same order.
                            wrapperPosition[managerHeader + 4 * i] = r; ;
                            wrapperPosition[managerHeader + 4 * i + 1] = g; ;
                            wrapperPosition[managerHeader + 4 * i + 2] = b; ;
                            wrapperPosition[managerHeader + 4 * i + 3] = a; ;
                        }
                    }
                }
            } 
        }
        /// <summary>
        /// Solid-colour overload for RGBA bytes. lineList is still a packed ARGB int, but the
        /// result is written as separate red, green, blue and alpha bytes.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a, r, g, b, sa, sr, sg, sb, mr, mg, mb, premultiplesr, premultiplesg, premultiplesb;
            byte srx = (byte)((lineList >> 16) & 0xFF);
            byte sgx = (byte)((lineList >> 8) & 0xFF);
            byte sbx = (byte)(lineList & 0xFF);
            {
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        sa = (byte)((lineList >> 24) & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((srx * sa) + 255) >> 8);
                            mg = (byte)(((sgx * sa) + 255) >> 8);
                            mb = (byte)(((sbx * sa) + 255) >> 8);

                            r = wrapperPosition[managerHeader + 4 * i];
                            g = wrapperPosition[managerHeader + 4 * i + 1];
                            b = wrapperPosition[managerHeader + 4 * i + 2];
                            a = wrapperPosition[managerHeader + 4 * i + 3];

                            premultiplesr = (byte)(((r * a) + 255)>>8);
                            premultiplesg = (byte)(((g * a) + 255)>>8);
                            premultiplesb = (byte)(((b * a) + 255)>>8);

                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255) >> 8);
                            g = (byte)((Math.Max((mg * a), ((premultiplesg) * sa)) + (mg * inversesa) + (premultiplesg * inversedsa) + 255) >> 8);
                            b = (byte)((Math.Max((mb * a), ((premultiplesb) * sa)) + (mb * inversesa) + (premultiplesb * inversedsa) + 255) >> 8);

                            a = (byte)(sa + a - ((sa * a + 255) >> 8));
                            r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                            g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                            b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);

                            wrapperPosition[managerHeader + 4 * i] = r; ;
                            wrapperPosition[managerHeader + 4 * i + 1] = g; ;
                            wrapperPosition[managerHeader + 4 * i + 2] = b; ;
                            wrapperPosition[managerHeader + 4 * i + 3] = a; ;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// RGB byte overload. The destination has three bytes per pixel and no alpha, while the
        /// source keeps four bytes per pixel, so the two buffers advance at different strides.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            // Fixing a at 255 treats every destination pixel as opaque. Its premultiplied channels
            // equal the stored ones: 100 gives (25500 + 255) >> 8 = 100. inversesa is 0, so the
            // source-only term drops out, and the result needs no division or alpha store.
            byte a = 255;
            {
                byte r, g, b, sa, sr, sg, sb, mr, mg, mb, premultiplesr, premultiplesg, premultiplesb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootId[captionID + i] != 0)
                    {
                        sr = lineList[rootManager + 4 * i];
                        sg = lineList[rootManager + 4 * i + 1];
                        sb = lineList[rootManager + 4 * i + 2];
                        sa = lineList[rootManager + 4 * i + 3];
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((sr * sa) + 255) >> 8);
                            mg = (byte)(((sg * sa) + 255) >> 8);
                            mb = (byte)(((sb * sa) + 255) >> 8);

                            r = wrapperPosition[managerHeader + 3 * i];
                            g = wrapperPosition[managerHeader + 3 * i + 1];
                            b = wrapperPosition[managerHeader + 3 * i + 2];
                            premultiplesr = (byte)(((r * a) + 255)>>8);
                            premultiplesg = (byte)(((g * a) + 255)>>8);
                            premultiplesb = (byte)(((b * a) + 255)>>8);


                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            // With a = 255 this is (max(mr*255, r*sa) + r*(255 - sa) + 255) >> 8.
                            // For example, source 200 at sa 128 (mr 100) over 150 gives (25500 +
                            // 19050 + 255) >> 8 = 175.
                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255) >> 8);
                            g = (byte)((Math.Max((mg * a), ((premultiplesg) * sa)) + (mg * inversesa) + (premultiplesg * inversedsa) + 255) >> 8);
                            b = (byte)((Math.Max((mb * a), ((premultiplesb) * sa)) + (mb * inversesa) + (premultiplesb * inversedsa) + 255) >> 8);

                            wrapperPosition[managerHeader + 3 * i] = r;
                            wrapperPosition[managerHeader + 3 * i + 1] = g;
                            wrapperPosition[managerHeader + 3 * i + 2] = b;
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Solid-colour overload for RGB bytes: one packed ARGB colour, with per-pixel coverage
        /// from rootManager at rootId.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a = 255;
            byte r, g, b, sa, sr, sg, sb, mr, mg, mb, premultiplesr, premultiplesg, premultiplesb;
            byte srx = (byte)((lineList >> 16) & 0xFF);
            byte sgx = (byte)((lineList >> 8) & 0xFF);
            byte sbx = (byte)(lineList & 0xFF);
            {
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        sa = (byte)((lineList >> 24) & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((srx * sa) + 255) >> 8);
                            mg = (byte)(((sgx * sa) + 255) >> 8);
                            mb = (byte)(((sbx * sa) + 255) >> 8);

                            r = wrapperPosition[managerHeader + 3 * i];
                            g = wrapperPosition[managerHeader + 3 * i + 1];
                            b = wrapperPosition[managerHeader + 3 * i + 2];
                            premultiplesr = (byte)(((r * a) + 255)>>8);
                            premultiplesg = (byte)(((g * a) + 255)>>8);
                            premultiplesb = (byte)(((b * a) + 255)>>8);


                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255) >> 8);
                            g = (byte)((Math.Max((mg * a), ((premultiplesg) * sa)) + (mg * inversesa) + (premultiplesg * inversedsa) + 255) >> 8);
                            b = (byte)((Math.Max((mb * a), ((premultiplesb) * sa)) + (mb * inversesa) + (premultiplesb * inversedsa) + 255) >> 8);

                            wrapperPosition[managerHeader + 3 * i] = r; ;
                            wrapperPosition[managerHeader + 3 * i + 1] = g; ;
                            wrapperPosition[managerHeader + 3 * i + 2] = b; ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel overload. The destination holds one byte per pixel and is treated as
        /// opaque, while each source pixel is two bytes, value then alpha. The arithmetic is the
        /// RGB case reduced to one channel.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            byte a = 255;
            {
                byte mr, r, sa, sr;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootId[captionID + i] != 0)
                    {
                        // The source index steps by 2*i, but the destination index is just i.
                        sr = lineList[rootManager + 2 * i];
                        sa = lineList[rootManager + 2 * i + 1];
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255)>>8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((sr * sa) + 255)>>8);

                            r = wrapperPosition[managerHeader + i];
                            byte premultiplesr = (byte)(((r * a) + 255)>>8);

                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255)>>8);
                            wrapperPosition[managerHeader + i] = r;

                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Solid-value overload for one-byte pixels. The low byte of lineList is the value and the
        /// next byte its alpha; the upper sixteen bits are not read.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a = 255;
            byte r, sa;
            byte sr = (byte)(lineList & 0xFF);
            {
                byte mr, premultiplesr;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        // Alpha comes from bits 8-15 here, not from the top byte as in the colour
                        // overloads.
                        sa = (byte)((lineList >> 8) & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255)>>8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((sr * sa) + 255)>>8);
                            r = wrapperPosition[managerHeader + i];
                            premultiplesr = (byte)(((r * a) + 255)>>8);
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);

                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255)>>8);
                            wrapperPosition[managerHeader + i] = r;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Value/alpha overload. Destination and source both use two bytes per pixel, value then
        /// alpha, and the destination alpha is updated with the same union formula as the
        /// four-channel overloads.
        /// </summary>
        internal override void DisposeImage(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            {
                byte a, r, sa, sr, mr;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootId[captionID + i] != 0)
                    {
                        sr = lineList[rootManager + 2 * i];
                        sa = lineList[rootManager + 2 * i + 1];
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255)>>8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((sr * sa) + 255)>>8);

                            // Here the destination alpha is read per pixel, so the premultiplied
                            // value and both inverse weights vary, unlike the single-channel
                            // overload where a is fixed.
                            r = wrapperPosition[managerHeader + 2 * i];
                            a = wrapperPosition[managerHeader + 2 * i + 1];
                            byte premultiplesr = (byte)(((r * a) + 255)>>8);
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255)>>8);
                            // The new alpha is computed only after the value, because the blend
                            // above still needs the old destination alpha.
                            a = (byte)(sa + a - ((sa * a + 255)>>8));
                            wrapperPosition[managerHeader + 2 * i] = r;
                            wrapperPosition[managerHeader + 2 * i + 1] = a;

                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Solid-value overload for value/alpha pairs. lineList carries the value in its low byte
        /// and the alpha in the next byte.
        /// </summary>
        internal override void DisposeImage(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a, r, sa;
            byte sr = (byte)(lineList & 0xFF);
            {
                byte mr;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        sa = (byte)((lineList >> 8) & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255)>>8);
                        }
                        if (sa != 0)
                        {
                            mr = (byte)(((sr * sa) + 255)>>8);
                            r = wrapperPosition[managerHeader + 2 * i];
                            a = wrapperPosition[managerHeader + 2 * i + 1];
                            byte premultiplesr = (byte)(((r * a) + 255)>>8);
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            r = (byte)((Math.Max((mr * a), ((premultiplesr) * sa)) + (mr * inversesa) + (premultiplesr * inversedsa) + 255)>>8);
                            // As in the buffer form, the old alpha is overwritten only after the
                            // value has been blended.
                            a = (byte)(sa + a - ((sa * a + 255)>>8));
                            wrapperPosition[managerHeader + 2 * i] = r; ;
                            wrapperPosition[managerHeader + 2 * i + 1] = a;
                        }
                    }
                }
            }
        }
	}
}
