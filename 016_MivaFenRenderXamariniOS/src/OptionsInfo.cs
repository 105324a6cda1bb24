/*
 * Composites a run of source pixels onto destination pixels in place, under a per-pixel coverage
 * mask. Color uses the premultiplied difference formula, and alpha uses Sa + Da − Sa·Da. Each
 * overload walks count pixels from a destination offset. For each pixel it reads the mask byte
 * first and skips the pixel when that byte is zero. A partial mask scales the source, and the
 * pixel is written back only when the scaled source alpha is nonzero. The overloads differ only in
 * storage: the destination is packed ARGB Int32 or 4-byte RGBA runs, and the source is a per-pixel
 * array or one packed color.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class OptionsInfo : BitmapTable
    {
        /// <summary>
        /// Destination and source are Int32 arrays of packed pixels, each read at its own offset
        /// plus i, and the mask is read at its offset plus i. All three must hold at least
        /// sessionToken entries past their offsets, or indexing throws.
        /// </summary>
        internal override void FreePackage(Int32[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32[] previousOptions, Int32 lastCategory, Byte[] queryEnabled, Int32 managerAvailable)
        {
            Int32 i;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            // A count of zero or less runs no iterations and leaves the destination untouched.
            for (i = 0; i < sessionToken; i++)
            {
                // A zero mask byte leaves the destination pixel as it was, and neither pixel is
                // read.
                if (queryEnabled[managerAvailable + i] != 0)
                {
                    // Alpha sits in the top byte, then red, green and blue. The & 255 is needed
                    // because >> on a negative Int32 (alpha of 128 or more) shifts in sign bits.
                    bFilter = (Byte)(userDataAvailable[childUrl + i] >> 24 & 255);
                    b_r = (Byte)(userDataAvailable[childUrl + i] >> 16 & 255);
                    b_g = (Byte)(userDataAvailable[childUrl + i] >> 8 & 255);
                    b_b = (Byte)(userDataAvailable[childUrl + i] & 255);
                    sFilter = (Byte)(previousOptions[lastCategory + i] >> 24 & 255);
                    s_r = (Byte)(previousOptions[lastCategory + i] >> 16 & 255);
                    s_g = (Byte)(previousOptions[lastCategory + i] >> 8 & 255);
                    s_b = (Byte)(previousOptions[lastCategory + i] & 255);
                    // A partial mask scales all four source channels by mask/255, approximated as
                    // (x·m+255)>>8. For x=200 and m=128 that gives 25855>>8 = 100. With m of at
                    // least 1, a nonzero channel never scales to zero, so sFilter is zero
                    // afterwards only if the source alpha was already zero.
                    if (queryEnabled[managerAvailable + i] < 255)
                    {
                        s_r = (Byte)((s_r * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_g = (Byte)((s_g * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_b = (Byte)((s_b * queryEnabled[managerAvailable + i] + 255) >> 8);
                        sFilter = (Byte)((sFilter * queryEnabled[managerAvailable + i] + 255) >> 8);
                    }
                    // A zero source alpha skips the write, so the destination keeps its old value.
                    if (sFilter != 0)
                    {
                        // Per channel this computes S + D − 2·min(S·Da, D·Sa)/255, with +255
                        // rounding up. This is the premultiplied form, so channels are read as
                        // already multiplied by their alpha. With both alphas at 255, S=200 and
                        // D=50 give min(51000, 12750) = 12750 and (25500+255)>>8 = 100, so the
                        // result is 200+50−100 = 150, the absolute difference.
                        b_r = (Byte)(s_r + b_r - ((2 * Math.Min(s_r * bFilter, b_r * sFilter) + 255) >> 8));
                        b_g = (Byte)(s_g + b_g - ((2 * Math.Min(s_g * bFilter, b_g * sFilter) + 255) >> 8));
                        b_b = (Byte)(s_b + b_b - ((2 * Math.Min(s_b * bFilter, b_b * sFilter) + 255) >> 8));
                        // Result alpha is Sa + Da − Sa·Da/255, rounded up. Two opaque pixels give
                        // 510 − (65280>>8) = 255.
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        // Repacks in the same ARGB order the reads use. Shifting an alpha of 128
                        // or more by 24 gives a negative Int32 with the same bit pattern, which
                        // the >> 24 & 255 reads above undo.
                        userDataAvailable[childUrl + i] = (b_Filter << 24) + (b_r << 16) + (b_g << 8) + b_b;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend, but one packed ARGB source color applies to every pixel. Here the fifth
        /// parameter is the mask array and the sixth is its offset, so these names mean different
        /// things than in the first overload.
        /// </summary>
        internal override void FreePackage(Int32[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32 previousOptions, Byte[] lastCategory, Int32 queryEnabled)
        {
            Int32 i;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            for (i = 0; i < sessionToken; i++)
            {
                if (lastCategory[queryEnabled + i] != 0)
                {
                    bFilter = (Byte)(userDataAvailable[childUrl + i] >> 24 & 255);
                    b_r = (Byte)(userDataAvailable[childUrl + i] >> 16 & 255);
                    b_g = (Byte)(userDataAvailable[childUrl + i] >> 8 & 255);
                    b_b = (Byte)(userDataAvailable[childUrl + i] & 255);
                    // The solid color is unpacked again for each pixel because the mask scaling
                    // below overwrites these locals.
                    sFilter = (Byte)(previousOptions >> 24 & 255);
                    s_r = (Byte)(previousOptions >> 16 & 255);
                    s_g = (Byte)(previousOptions >> 8 & 255);
                    s_b = (Byte)(previousOptions & 255);
                    if (lastCategory[queryEnabled + i] < 255)
                    {
                        s_r = (Byte)((s_r * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_g = (Byte)((s_g * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_b = (Byte)((s_b * lastCategory[queryEnabled + i] + 255) >> 8);
                        sFilter = (Byte)((sFilter * lastCategory[queryEnabled + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        b_r = (Byte)(s_r + b_r - ((2 * Math.Min(s_r * bFilter, b_r * sFilter) + 255) >> 8));
                        b_g = (Byte)(s_g + b_g - ((2 * Math.Min(s_g * bFilter, b_g * sFilter) + 255) >> 8));
                        b_b = (Byte)(s_b + b_b - ((2 * Math.Min(s_b * bFilter, b_b * sFilter) + 255) >> 8));
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        userDataAvailable[childUrl + i] = (b_Filter << 24) + (b_r << 16) + (b_g << 8) + b_b;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array form: destination and source hold four bytes per pixel in R, G, B, A order,
        /// indexed at offset + 4·i. The mask stays one byte per pixel at its offset + i. Both pixel
        /// offsets are byte offsets, not pixel counts.
        /// </summary>
        internal override void FreePackage(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Byte[] previousOptions, Int32 lastCategory, Byte[] queryEnabled, Int32 managerAvailable)
        {
            Int32 i;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            for (i = 0; i < sessionToken; i++)
            {
                if (queryEnabled[managerAvailable + i] != 0)
                {
                    // Unlike the packed form, alpha is the last byte of each pixel here.
                    b_r = userDataAvailable[childUrl + 4 * i];
                    b_g = userDataAvailable[childUrl + 4 * i + 1];
                    b_b = userDataAvailable[childUrl + 4 * i + 2];
                    bFilter = userDataAvailable[childUrl + 4 * i + 3];
                    s_r = previousOptions[lastCategory + 4 * i];
                    s_g = previousOptions[lastCategory + 4 * i + 1];
                    s_b = previousOptions[lastCategory + 4 * i + 2];
                    sFilter = previousOptions[lastCategory + 4 * i + 3];
                    if (queryEnabled[managerAvailable + i] < 255)
                    {
                        s_r = (Byte)((s_r * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_g = (Byte)((s_g * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_b = (Byte)((s_b * queryEnabled[managerAvailable + i] + 255) >> 8);
                        sFilter = (Byte)((sFilter * queryEnabled[managerAvailable + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        b_r = (Byte)(s_r + b_r - ((2 * Math.Min(s_r * bFilter, b_r * sFilter) + 255) >> 8));
                        b_g = (Byte)(s_g + b_g - ((2 * Math.Min(s_g * bFilter, b_g * sFilter) + 255) >> 8));
                        b_b = (Byte)(s_b + b_b - ((2 * Math.Min(s_b * bFilter, b_b * sFilter) + 255) >> 8));
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        // Channels go back in the same R, G, B, A byte order they were read in.
                        userDataAvailable[childUrl + 4 * i] = b_r;
                        userDataAvailable[childUrl + 4 * i + 1] = b_g;
                        userDataAvailable[childUrl + 4 * i + 2] = b_b;
                        userDataAvailable[childUrl + 4 * i + 3] = b_Filter;
                    }
                }
            }
        }
        /// <summary>
        /// The destination is RGBA bytes, while the source is one packed ARGB Int32 as in the
        /// second overload. Because the layouts differ, alpha is the top byte of the color but the
        /// fourth byte of each destination pixel.
        /// </summary>
        internal override void FreePackage(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32 previousOptions, Byte[] lastCategory, Int32 queryEnabled)
        {
            Int32 i;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            for (i = 0; i < sessionToken; i++)
            {
                if (lastCategory[queryEnabled + i] != 0)
                {
                    b_r = userDataAvailable[childUrl + 4 * i];
                    b_g = userDataAvailable[childUrl + 4 * i + 1];
                    b_b = userDataAvailable[childUrl + 4 * i + 2];
                    bFilter = userDataAvailable[childUrl + 4 * i + 3];
                    sFilter = (Byte)(previousOptions >> 24 & 255);
                    s_r = (Byte)(previousOptions >> 16 & 255);
                    s_g = (Byte)(previousOptions >> 8 & 255);
                    s_b = (Byte)(previousOptions & 255);
                    if (lastCategory[queryEnabled + i] < 255)
                    {
                        s_r = (Byte)((s_r * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_g = (Byte)((s_g * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_b = (Byte)((s_b * lastCategory[queryEnabled + i] + 255) >> 8);
                        sFilter = (Byte)((sFilter * lastCategory[queryEnabled + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        b_r = (Byte)(s_r + b_r - ((2 * Math.Min(s_r * bFilter, b_r * sFilter) + 255) >> 8));
                        b_g = (Byte)(s_g + b_g - ((2 * Math.Min(s_g * bFilter, b_g * sFilter) + 255) >> 8));
                        b_b = (Byte)(s_b + b_b - ((2 * Math.Min(s_b * bFilter, b_b * sFilter) + 255) >> 8));
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        userDataAvailable[childUrl + 4 * i] = b_r;
                        userDataAvailable[childUrl + 4 * i + 1] = b_g;
                        userDataAvailable[childUrl + 4 * i + 2] = b_b;
                        userDataAvailable[childUrl + 4 * i + 3] = b_Filter;
                    }
                }
            }
        }
    }
}
