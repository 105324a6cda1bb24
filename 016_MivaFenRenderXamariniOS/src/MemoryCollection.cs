/*
 * Blends a run of source pixels into a destination run in place with a hard-light rule. It covers
 * packed ARGB ints, RGBA bytes, RGB bytes over an opaque destination and single opaque bytes, each
 * with a per-pixel source overload and a single packed colour overload. Channels enter the
 * arithmetic as stored, with no premultiply before and no divide after. Coverage scales every
 * source channel, not only alpha. Per channel, twice the source below the source alpha picks a
 * doubled product that darkens; otherwise a doubled inverse product lightens. The overloads share
 * no state.
 */
using MivaFen.Core;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields. Each override touches only its arguments and the destination range it
    /// writes.
    /// </summary>
    class MemoryCollection : PageInfo
	{
		public MemoryCollection ()
		{
		}
        /// <summary>
        /// Packed-int overload. lineList pixels from rootManager blend into wrapperPosition pixels
        /// from managerHeader, each weighted by rootId[captionID + i], with alpha in the top byte
        /// of each int. Pixels with zero coverage or zero scaled alpha are left untouched.
        /// </summary>
        internal override void ShowClient(int[] wrapperPosition, int managerHeader, int nodeAvailable, int[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            {
                byte a, r, g, b, sa, sr, sg, sb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    // A zero coverage byte skips the pixel entirely.
                    if (rootId[captionID + i] != 0)
                    {
                        sa = (byte)((lineList[rootManager + i] >> 24) & 0xFF);
                        sr = (byte)((lineList[rootManager + i] >> 16) & 0xFF);
                        sg = (byte)((lineList[rootManager + i] >> 8) & 0xFF);
                        sb = (byte)(lineList[rootManager + i] & 0xFF);
                        // Coverage scales all four source channels by the same factor, keeping
                        // each channel in proportion to alpha. For example, channel 200 at
                        // coverage 128 becomes (25600 + 255) >> 8 = 100.
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255) >> 8);
                            sr = (byte)(((sr * rootId[captionID + i]) + 255) >> 8);
                            sg = (byte)(((sg * rootId[captionID + i]) + 255) >> 8);
                            sb = (byte)(((sb * rootId[captionID + i]) + 255) >> 8);
                        }
                        // A source that coverage has faded to alpha 0 leaves the destination
                        // unchanged.
                        if (sa != 0)
                        {
                            // Destination channels go into the formula as read, without being
                            // multiplied by a.
                            a = (byte)((wrapperPosition[managerHeader + i] >> 24) & 0xFF);
                            r = (byte)((wrapperPosition[managerHeader + i] >> 16) & 0xFF);
                            g = (byte)((wrapperPosition[managerHeader + i] >> 8) & 0xFF);
                            b = (byte)(wrapperPosition[managerHeader + i] & 0xFF);
                            // inversesa is 255 minus the destination alpha, and inversedsa is 255
                            // minus the source alpha. They weight each layer where the other is
                            // missing.
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            // multiples = sa*a is the full-coverage term, used only by the lighter
                            // branch.
                            int multiples = sa * a;
                            // When 2*sr < sa the result is 2*sr*r plus the uncovered shares.
                            // Otherwise it is sa*a - 2*(a - r)*(sa - sr) plus those shares and
                            // 255, then >> 8. Only the second branch adds the 255, so the first
                            // branch truncates.
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255) )>>8);
                            g = (byte)(((2 * sg < sa ? 2 * sg * g + sg * inversesa + g * inversedsa : multiples - 2 * (a - g) * (sa - sg) + sg * inversesa + g * inversedsa + 255) )>>8);
                            b = (byte)(((2 * sb < sa ? 2 * sb * b + sb * inversesa + b * inversedsa : multiples - 2 * (a - b) * (sa - sb) + sb * inversesa + b * inversedsa + 255) )>>8);
                            // Union alpha, rounded. It is computed after the channels because they
                            // use the old a. The channels are stored as computed, with no division
                            // by the new alpha.
                            a = (byte)(sa + a - ((sa * a + 255) >>8));
                            wrapperPosition[managerHeader + i] = ((a << 24) + (r << 16) + (g << 8) + b);
                        }
                    }
                }
            } 
        }

		
        /// <summary>
        /// Solid-colour overload for packed ints. lineList is one ARGB colour for every pixel, with
        /// coverage bytes in rootManager from rootId.
        /// </summary>
        internal override void ShowClient(int[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            {
                byte a, r, g, b, sa, sr, sg, sb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        // All four channels are read from the colour again on each pixel because
                        // coverage scaling overwrites them in place.
                        sa = (byte)((lineList >> 24) & 0xFF);
                        sr = (byte)((lineList >> 16) & 0xFF);
                        sg = (byte)((lineList >> 8) & 0xFF);
                        sb = (byte)(lineList & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                            sr = (byte)(((sr * rootManager[rootId + i]) + 255) >> 8);
                            sg = (byte)(((sg * rootManager[rootId + i]) + 255) >> 8);
                            sb = (byte)(((sb * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            a = (byte)((wrapperPosition[managerHeader + i] >> 24) & 0xFF);
                            r = (byte)((wrapperPosition[managerHeader + i] >> 16) & 0xFF);
                            g = (byte)((wrapperPosition[managerHeader + i] >> 8) & 0xFF);
                            b = (byte)(wrapperPosition[managerHeader + i] & 0xFF);
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255))>>8);
                            g = (byte)(((2 * sg < sa ? 2 * sg * g + sg * inversesa + g * inversedsa : multiples - 2 * (a - g) * (sa - sg) + sg * inversesa + g * inversedsa + 255) )>>8);
                            b = (byte)(((2 * sb < sa ? 2 * sb * b + sb * inversesa + b * inversedsa : multiples - 2 * (a - b) * (sa - sb) + sb * inversesa + b * inversedsa + 255))>>8);
                            a = (byte)(sa + a - ((sa * a + 255) >>8));
                            wrapperPosition[managerHeader + i] = ((a << 24) + (r << 16) + (g << 8) + b);
                        }
                    }
                }
            } 
        }
        /// <summary>
        /// RGBA byte overload. Each pixel is four bytes in red, green, blue, alpha order, so pixel
        /// i starts at offset + 4*i in both buffers; coverage stays one byte per pixel.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            {
                byte a, r, g, b, sa, sr, sg, sb;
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
                            sr = (byte)(((sr * rootId[captionID + i]) + 255) >> 8);
                            sg = (byte)(((sg * rootId[captionID + i]) + 255) >> 8);
                            sb = (byte)(((sb * rootId[captionID + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            r = wrapperPosition[managerHeader + 4 * i];
                            g = wrapperPosition[managerHeader + 4 * i + 1];
                            b = wrapperPosition[managerHeader + 4 * i + 2];
                            a = wrapperPosition[managerHeader + 4 * i + 3];
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;
                            // Worked example for opaque layers. Source 50 over destination 100
                            // takes the first branch: 2*50*100 = 10000, and >> 8 gives 39. Source
                            // 200 over 100 takes the second branch: 65025 - 2*155*55 + 255 =
                            // 48230, and >> 8 gives 188.
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255))>>8);
                            g = (byte)(((2 * sg < sa ? 2 * sg * g + sg * inversesa + g * inversedsa : multiples - 2 * (a - g) * (sa - sg) + sg * inversesa + g * inversedsa + 255))>>8);
                            b = (byte)(((2 * sb < sa ? 2 * sb * b + sb * inversesa + b * inversedsa : multiples - 2 * (a - b) * (sa - sb) + sb * inversesa + b * inversedsa + 255) )>>8);
                            a = (byte)(sa + a - ((sa * a + 255) >>8));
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
        /// Solid-colour overload for RGBA bytes. lineList is a packed ARGB int, written back as
        /// separate red, green, blue and alpha bytes.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            {
                byte a, r, g, b, sa, sr, sg, sb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        sa = (byte)((lineList >> 24) & 0xFF);
                        sr = (byte)((lineList >> 16) & 0xFF);
                        sg = (byte)((lineList >> 8) & 0xFF);
                        sb = (byte)(lineList & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                            sr = (byte)(((sr * rootManager[rootId + i]) + 255) >> 8);
                            sg = (byte)(((sg * rootManager[rootId + i]) + 255) >> 8);
                            sb = (byte)(((sb * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            r = wrapperPosition[managerHeader + 4 * i];
                            g = wrapperPosition[managerHeader + 4 * i + 1];
                            b = wrapperPosition[managerHeader + 4 * i + 2];
                            a = wrapperPosition[managerHeader + 4 * i + 3];
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;
                            // Same per-channel split and rounding as the buffer form; only the
                            // source channels come from lineList.
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255))>>8);
                            g = (byte)(((2 * sg < sa ? 2 * sg * g + sg * inversesa + g * inversedsa : multiples - 2 * (a - g) * (sa - sg) + sg * inversesa + g * inversedsa + 255))>>8);
                            b = (byte)(((2 * sb < sa ? 2 * sb * b + sb * inversesa + b * inversedsa : multiples - 2 * (a - b) * (sa - sb) + sb * inversesa + b * inversedsa + 255) )>>8);
                            a = (byte)(sa + a - ((sa * a + 255) >>8));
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
        /// source keeps four, so the indices advance by 3*i and 4*i.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            // Fixing a at 255 treats the destination as opaque. inversesa is 0, so the source-only
            // term vanishes, multiples becomes sa*255, and no alpha is computed or stored.
            byte a = 255;
            {
                byte r, g, b, sa, sr, sg, sb;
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
                            sr = (byte)(((sr * rootId[captionID + i]) + 255) >> 8);
                            sg = (byte)(((sg * rootId[captionID + i]) + 255) >> 8);
                            sb = (byte)(((sb * rootId[captionID + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            r = wrapperPosition[managerHeader + 3 * i];
                            g = wrapperPosition[managerHeader + 3 * i + 1];
                            b = wrapperPosition[managerHeader + 3 * i + 2];

                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;

                            // With a = 255, the darker branch is (2*sr*r + r*(255 - sa)) >> 8 and
                            // the lighter branch is (sa*255 - 2*(255 - r)*(sa - sr) + r*(255 - sa)
                            // + 255) >> 8.
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255)) >> 8);
                            g = (byte)(((2 * sg < sa ? 2 * sg * g + sg * inversesa + g * inversedsa : multiples - 2 * (a - g) * (sa - sg) + sg * inversesa + g * inversedsa + 255)) >> 8);
                            b = (byte)(((2 * sb < sa ? 2 * sb * b + sb * inversesa + b * inversedsa : multiples - 2 * (a - b) * (sa - sb) + sb * inversesa + b * inversedsa + 255)) >> 8);

                            wrapperPosition[managerHeader + 3 * i] = r;
                            wrapperPosition[managerHeader + 3 * i + 1] = g;
                            wrapperPosition[managerHeader + 3 * i + 2] = b;

                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Solid-colour overload for RGB bytes: one packed ARGB colour, with coverage per pixel
        /// from rootManager at rootId.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a = 255;
            {
                byte r, g, b, sa, sr, sg, sb;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        // The colour's channels are re-read per pixel because coverage scaling
                        // replaces them.
                        sa = (byte)((lineList >> 24) & 0xFF);
                        sr = (byte)((lineList >> 16) & 0xFF);
                        sg = (byte)((lineList >> 8) & 0xFF);
                        sb = (byte)(lineList & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                            sr = (byte)(((sr * rootManager[rootId + i]) + 255) >> 8);
                            sg = (byte)(((sg * rootManager[rootId + i]) + 255) >> 8);
                            sb = (byte)(((sb * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            r = wrapperPosition[managerHeader + 3 * i];
                            g = wrapperPosition[managerHeader + 3 * i + 1];
                            b = wrapperPosition[managerHeader + 3 * i + 2];
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255))>>8);
                            g = (byte)(((2 * sg < sa ? 2 * sg * g + sg * inversesa + g * inversedsa : multiples - 2 * (a - g) * (sa - sg) + sg * inversesa + g * inversedsa + 255))>>8);
                            b = (byte)(((2 * sb < sa ? 2 * sb * b + sb * inversesa + b * inversedsa : multiples - 2 * (a - b) * (sa - sb) + sb * inversesa + b * inversedsa + 255) )>>8);
                           
                            wrapperPosition[managerHeader + 3 * i] = r; ;
                            wrapperPosition[managerHeader + 3 * i + 1] = g; ;
                            wrapperPosition[managerHeader + 3 * i + 2] = b; ;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel overload. Each destination pixel is one opaque byte and each source pixel
        /// is two bytes, value then alpha, so the source index steps by 2*i and the destination
        /// index by i.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, int managerHeader, int nodeAvailable, byte[] lineList, int rootManager, byte[] rootId, int captionID)
        {
            byte a = 255;
            {
                byte r, sa, sr;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootId[captionID + i] != 0)
                    {
                        sr = lineList[rootManager + 2 * i];
                        sa = lineList[rootManager + 2 * i + 1];
                        if (rootId[captionID + i] < 255)
                        {
                            sa = (byte)(((sa * rootId[captionID + i]) + 255) >> 8);
                            sr = (byte)(((sr * rootId[captionID + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            // a stays 255, so multiples is sa*255 and the source-only term is 0.
                            r = wrapperPosition[managerHeader + i];


                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;

                            // Worked example with coverage 255: source 100 at sa 128 over
                            // destination 200 takes the lighter branch. 32640 - 2*55*28 + 200*127
                            // + 255 = 55215, and >> 8 gives 215.
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255)) >> 8);
                            wrapperPosition[managerHeader + i] = r;

                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Solid-value overload for one-byte pixels. The low byte of lineList is the value and bits
        /// 8-15 its alpha; the upper bytes are not read.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, byte[] rootManager, int rootId)
        {
            byte a = 255;
            {
                byte r, sa, sr;
                for (int i = 0; i < nodeAvailable; i++)
                {
                    if (rootManager[rootId + i] != 0)
                    {
                        // Both values are re-read on each pixel because the coverage step below
                        // overwrites them.
                        sa = (byte)((lineList >> 8) & 0xFF);
                        sr = (byte)(lineList & 0xFF);
                        if (rootManager[rootId + i] < 255)
                        {
                            sa = (byte)(((sa * rootManager[rootId + i]) + 255) >> 8);
                            sr = (byte)(((sr * rootManager[rootId + i]) + 255) >> 8);
                        }
                        if (sa != 0)
                        {
                            r = wrapperPosition[managerHeader + i];
                            byte inversesa = (byte)(255 - a);
                            byte inversedsa = (byte)(255 - sa);
                            int multiples = sa * a;

                            // Same single-channel rule as the buffer form, with sr and sa fixed by
                            // lineList apart from coverage scaling.
                            r = (byte)(((2 * sr < sa ? 2 * sr * r + sr * inversesa + r * inversedsa : multiples - 2 * (a - r) * (sa - sr) + sr * inversesa + r * inversedsa + 255)) >> 8);
                            wrapperPosition[managerHeader + i] = r;
                        }
                    }
                }
            } 
        }
	}
}
