/*
 * Composites source pixels onto destination pixels in place, under a per-pixel coverage mask,
 * using the premultiplied hard-light formula. Where twice the source channel is below source alpha
 * the channels multiply, otherwise they screen. Both branches add the uncovered parts S·(255−Da)
 * and D·(255−Sa). Every method follows one pattern: skip zero mask bytes, scale the source by
 * partial mask values, skip when scaled source alpha is zero, then blend. The FreePackage
 * overloads keep destination alpha as Sa + Da − Sa·Da, while SortConnection (RGB) and ResolveQueue
 * (gray) treat the destination as opaque and write no alpha.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class WindowScope : BitmapTable
    {
        /// <summary>
        /// Destination and source are packed ARGB Int32 arrays, each read at its offset plus i,
        /// with one mask byte per pixel at its own offset plus i. All three must reach sessionToken
        /// entries past their offsets.
        /// </summary>
        internal override void FreePackage(Int32[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32[] previousOptions, Int32 lastCategory, Byte[] queryEnabled, Int32 managerAvailable)
        {
            Int32 i;
            Int32 m;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            Byte k1, k2;
            // A count of zero or less leaves the destination unchanged.
            for (i = 0; i < sessionToken; i++)
            {
                if (queryEnabled[managerAvailable + i] != 0)
                {
                    // The & 255 masks off the sign bits that >> copies down when alpha is 128 or
                    // more.
                    bFilter = (Byte)(userDataAvailable[childUrl + i] >> 24 & 255);
                    b_r = (Byte)(userDataAvailable[childUrl + i] >> 16 & 255);
                    b_g = (Byte)(userDataAvailable[childUrl + i] >> 8 & 255);
                    b_b = (Byte)(userDataAvailable[childUrl + i] & 255);
                    sFilter = (Byte)(previousOptions[lastCategory + i] >> 24 & 255);
                    s_r = (Byte)(previousOptions[lastCategory + i] >> 16 & 255);
                    s_g = (Byte)(previousOptions[lastCategory + i] >> 8 & 255);
                    s_b = (Byte)(previousOptions[lastCategory + i] & 255);
                    // Source alpha and its color channels are scaled by coverage alike here.
                    if (queryEnabled[managerAvailable + i] < 255)
                    {
                        sFilter = (Byte)((sFilter * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_r = (Byte)((s_r * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_g = (Byte)((s_g * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_b = (Byte)((s_b * queryEnabled[managerAvailable + i] + 255) >> 8);
                    }
                    // Scaled alpha can be zero only if the source alpha was zero, since
                    // (x·m+255)>>8 is at least 1 whenever x and m are at least 1. Such pixels are
                    // left untouched.
                    if (sFilter != 0)
                    {
                        // k1 and k2 are the transparencies 255−Da and 255−Sa, which weight the
                        // part of each pixel the other does not cover. m is Sa·Da, the screen
                        // term's base.
                        k1 = (Byte)(255 - bFilter);
                        k2 = (Byte)(255 - sFilter);
                        m = sFilter * bFilter;
                        // With 2S < Sa the multiply branch gives 2·S·D + S·k1 + D·k2. Otherwise
                        // the screen branch gives Sa·Da − 2·(Da−D)·(Sa−S) + S·k1 + D·k2 + 255. The
                        // +255 sits inside the second branch only, so the multiply branch
                        // truncates. Opaque example: S=200 over D=100 takes the screen branch,
                        // giving 65025 − 2·155·55 = 47975, then +255 = 48230, then >>8 = 188. S=50
                        // over D=100 takes the multiply branch, giving 10000>>8 = 39.
                        b_r = (Byte)((2 * s_r < sFilter ? 2 * s_r * b_r + s_r * k1 + b_r * k2 : m - 2 * (bFilter - b_r) * (sFilter - s_r) + s_r * k1 + b_r * k2 + 255) >> 8);
                        b_g = (Byte)((2 * s_g < sFilter ? 2 * s_g * b_g + s_g * k1 + b_g * k2 : m - 2 * (bFilter - b_g) * (sFilter - s_g) + s_g * k1 + b_g * k2 + 255) >> 8);
                        b_b = (Byte)((2 * s_b < sFilter ? 2 * s_b * b_b + s_b * k1 + b_b * k2 : m - 2 * (bFilter - b_b) * (sFilter - s_b) + s_b * k1 + b_b * k2 + 255) >> 8);
                        // Alpha is Sa + Da − Sa·Da/255, rounded up, the same as in the
                        // non-hard-light compositing.
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        // Repacked in ARGB order. An alpha of 128 or more gives a negative Int32
                        // with the same bits the reads above expect.
                        userDataAvailable[childUrl + i] = (b_Filter << 24) + (b_r << 16) + (b_g << 8) + b_b;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend, with one packed ARGB source color for every pixel. Here the fifth parameter
        /// is the mask and the sixth is its offset.
        /// </summary>
        internal override void FreePackage(Int32[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32 previousOptions, Byte[] lastCategory, Int32 queryEnabled)
        {
            Int32 i;
            Int32 m;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            Byte k1, k2;
            for (i = 0; i < sessionToken; i++)
            {
                if (lastCategory[queryEnabled + i] != 0)
                {
                    // Top byte is alpha, then R, G, B, matching how the write below packs them.
                    bFilter = (Byte)(userDataAvailable[childUrl + i] >> 24 & 255);
                    b_r = (Byte)(userDataAvailable[childUrl + i] >> 16 & 255);
                    b_g = (Byte)(userDataAvailable[childUrl + i] >> 8 & 255);
                    b_b = (Byte)(userDataAvailable[childUrl + i] & 255);
                    // Unpacked again for each pixel because the mask scaling overwrites these
                    // locals.
                    sFilter = (Byte)(previousOptions >> 24 & 255);
                    s_r = (Byte)(previousOptions >> 16 & 255);
                    s_g = (Byte)(previousOptions >> 8 & 255);
                    s_b = (Byte)(previousOptions & 255);
                    if (lastCategory[queryEnabled + i] < 255)
                    {
                        sFilter = (Byte)((sFilter * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_r = (Byte)((s_r * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_g = (Byte)((s_g * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_b = (Byte)((s_b * lastCategory[queryEnabled + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        k1 = (Byte)(255 - bFilter);
                        k2 = (Byte)(255 - sFilter);
                        m = sFilter * bFilter;
                        b_r = (Byte)((2 * s_r < sFilter ? 2 * s_r * b_r + s_r * k1 + b_r * k2 : m - 2 * (bFilter - b_r) * (sFilter - s_r) + s_r * k1 + b_r * k2 + 255) >> 8);
                        b_g = (Byte)((2 * s_g < sFilter ? 2 * s_g * b_g + s_g * k1 + b_g * k2 : m - 2 * (bFilter - b_g) * (sFilter - s_g) + s_g * k1 + b_g * k2 + 255) >> 8);
                        b_b = (Byte)((2 * s_b < sFilter ? 2 * s_b * b_b + s_b * k1 + b_b * k2 : m - 2 * (bFilter - b_b) * (sFilter - s_b) + s_b * k1 + b_b * k2 + 255) >> 8);
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        userDataAvailable[childUrl + i] = (b_Filter << 24) + (b_r << 16) + (b_g << 8) + b_b;
                    }
                }
            }
        }
        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both destination and source, at offset +
        /// 4·i. The mask is one byte per pixel at offset + i.
        /// </summary>
        internal override void FreePackage(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Byte[] previousOptions, Int32 lastCategory, Byte[] queryEnabled, Int32 managerAvailable)
        {
            Int32 i;
            Int32 m;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            Byte k1, k2;
            for (i = 0; i < sessionToken; i++)
            {
                if (queryEnabled[managerAvailable + i] != 0)
                {
                    // childUrl and lastCategory count bytes, not pixels.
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
                        sFilter = (Byte)((sFilter * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_r = (Byte)((s_r * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_g = (Byte)((s_g * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_b = (Byte)((s_b * queryEnabled[managerAvailable + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        k1 = (Byte)(255 - bFilter);
                        k2 = (Byte)(255 - sFilter);
                        m = sFilter * bFilter;
                        b_r = (Byte)((2 * s_r < sFilter ? 2 * s_r * b_r + s_r * k1 + b_r * k2 : m - 2 * (bFilter - b_r) * (sFilter - s_r) + s_r * k1 + b_r * k2 + 255) >> 8);
                        b_g = (Byte)((2 * s_g < sFilter ? 2 * s_g * b_g + s_g * k1 + b_g * k2 : m - 2 * (bFilter - b_g) * (sFilter - s_g) + s_g * k1 + b_g * k2 + 255) >> 8);
                        b_b = (Byte)((2 * s_b < sFilter ? 2 * s_b * b_b + s_b * k1 + b_b * k2 : m - 2 * (bFilter - b_b) * (sFilter - s_b) + s_b * k1 + b_b * k2 + 255) >> 8);
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        // Written back in the same R, G, B, A byte order as read.
                        userDataAvailable[childUrl + 4 * i] = b_r;
                        userDataAvailable[childUrl + 4 * i + 1] = b_g;
                        userDataAvailable[childUrl + 4 * i + 2] = b_b;
                        userDataAvailable[childUrl + 4 * i + 3] = b_Filter;
                    }
                }
            }
        }
        /// <summary>
        /// RGBA byte destination with one packed ARGB source color. Alpha is the last byte of a
        /// destination pixel but the top byte of the color.
        /// </summary>
        internal override void FreePackage(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32 previousOptions, Byte[] lastCategory, Int32 queryEnabled)
        {
            Int32 i;
            Int32 m;
            Byte sFilter, s_r, s_g, s_b, bFilter, b_Filter, b_r, b_g, b_b;
            Byte k1, k2;
            for (i = 0; i < sessionToken; i++)
            {
                if (lastCategory[queryEnabled + i] != 0)
                {
                    b_r = userDataAvailable[childUrl + 4 * i];
                    b_g = userDataAvailable[childUrl + 4 * i + 1];
                    b_b = userDataAvailable[childUrl + 4 * i + 2];
                    bFilter = userDataAvailable[childUrl + 4 * i + 3];
                    // Unpacked for each pixel because the mask scaling below overwrites these
                    // locals.
                    sFilter = (Byte)(previousOptions >> 24 & 255);
                    s_r = (Byte)(previousOptions >> 16 & 255);
                    s_g = (Byte)(previousOptions >> 8 & 255);
                    s_b = (Byte)(previousOptions & 255);
                    if (lastCategory[queryEnabled + i] < 255)
                    {
                        sFilter = (Byte)((sFilter * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_r = (Byte)((s_r * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_g = (Byte)((s_g * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_b = (Byte)((s_b * lastCategory[queryEnabled + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        k1 = (Byte)(255 - bFilter);
                        k2 = (Byte)(255 - sFilter);
                        m = sFilter * bFilter;
                        b_r = (Byte)((2 * s_r < sFilter ? 2 * s_r * b_r + s_r * k1 + b_r * k2 : m - 2 * (bFilter - b_r) * (sFilter - s_r) + s_r * k1 + b_r * k2 + 255) >> 8);
                        b_g = (Byte)((2 * s_g < sFilter ? 2 * s_g * b_g + s_g * k1 + b_g * k2 : m - 2 * (bFilter - b_g) * (sFilter - s_g) + s_g * k1 + b_g * k2 + 255) >> 8);
                        b_b = (Byte)((2 * s_b < sFilter ? 2 * s_b * b_b + s_b * k1 + b_b * k2 : m - 2 * (bFilter - b_b) * (sFilter - s_b) + s_b * k1 + b_b * k2 + 255) >> 8);
                        b_Filter = (Byte)(sFilter + bFilter - ((sFilter * bFilter + 255) >> 8));
                        userDataAvailable[childUrl + 4 * i] = b_r;
                        userDataAvailable[childUrl + 4 * i + 1] = b_g;
                        userDataAvailable[childUrl + 4 * i + 2] = b_b;
                        userDataAvailable[childUrl + 4 * i + 3] = b_Filter;
                    }
                }
            }
        }
        /// <summary>
        /// The destination is 3 bytes per pixel (R, G, B at offset + 3·i), while the source stays 4
        /// bytes per pixel at offset + 4·i. The two arrays therefore advance at different strides.
        /// </summary>
        internal override void SortConnection(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Byte[] previousOptions, Int32 lastCategory, Byte[] queryEnabled, Int32 managerAvailable)
        {
            Int32 i;
            // The destination carries no alpha and is taken as fully opaque. This makes k1 zero
            // and m equal to Sa·255.
            const Byte b_Filter = 255;
            Int32 m;
            Byte sFilter, s_r, s_g, s_b, b_r, b_g, b_b;
            Byte k1, k2;
            for (i = 0; i < sessionToken; i++)
            {
                if (queryEnabled[managerAvailable + i] != 0)
                {
                    b_r = userDataAvailable[childUrl + 3 * i];
                    b_g = userDataAvailable[childUrl + 3 * i + 1];
                    b_b = userDataAvailable[childUrl + 3 * i + 2];
                    s_r = previousOptions[lastCategory + 4 * i];
                    s_g = previousOptions[lastCategory + 4 * i + 1];
                    s_b = previousOptions[lastCategory + 4 * i + 2];
                    sFilter = previousOptions[lastCategory + 4 * i + 3];
                    if (queryEnabled[managerAvailable + i] < 255)
                    {
                        // Scaling rounds up: a source alpha of 255 under mask 128 becomes
                        // (32640+255)>>8 = 128.
                        sFilter = (Byte)((sFilter * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_r = (Byte)((s_r * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_g = (Byte)((s_g * queryEnabled[managerAvailable + i] + 255) >> 8);
                        s_b = (Byte)((s_b * queryEnabled[managerAvailable + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        // k1 is always 0 here, so the S·k1 terms drop out. With Sa=255 as well,
                        // S=200 over D=100 gives (65025 − 17050 + 255)>>8 = 188, the same as the
                        // ARGB case.
                        k1 = (Byte)(255 - b_Filter);
                        k2 = (Byte)(255 - sFilter);
                        m = sFilter * b_Filter;
                        b_r = (Byte)((2 * s_r < sFilter ? 2 * s_r * b_r + s_r * k1 + b_r * k2 : m - 2 * (b_Filter - b_r) * (sFilter - s_r) + s_r * k1 + b_r * k2 + 255) >> 8);
                        b_g = (Byte)((2 * s_g < sFilter ? 2 * s_g * b_g + s_g * k1 + b_g * k2 : m - 2 * (b_Filter - b_g) * (sFilter - s_g) + s_g * k1 + b_g * k2 + 255) >> 8);
                        b_b = (Byte)((2 * s_b < sFilter ? 2 * s_b * b_b + s_b * k1 + b_b * k2 : m - 2 * (b_Filter - b_b) * (sFilter - s_b) + s_b * k1 + b_b * k2 + 255) >> 8);
                        // Only the three color bytes are written, since there is no alpha byte to
                        // update.
                        userDataAvailable[childUrl + 3 * i] = b_r;
                        userDataAvailable[childUrl + 3 * i + 1] = b_g;
                        userDataAvailable[childUrl + 3 * i + 2] = b_b;
                    }
                }
            }
        }
        /// <summary>
        /// Opaque RGB destination as above, with one packed ARGB source color applied to every
        /// pixel.
        /// </summary>
        internal override void SortConnection(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32 previousOptions, Byte[] lastCategory, Int32 queryEnabled)
        {
            Int32 i;
            const Byte b_Filter = 255;
            Int32 m;
            Byte sFilter, s_r, s_g, s_b, b_r, b_g, b_b;
            Byte k1, k2;
            for (i = 0; i < sessionToken; i++)
            {
                if (lastCategory[queryEnabled + i] != 0)
                {
                    b_r = userDataAvailable[childUrl + 3 * i];
                    b_g = userDataAvailable[childUrl + 3 * i + 1];
                    b_b = userDataAvailable[childUrl + 3 * i + 2];
                    sFilter = (Byte)(previousOptions >> 24 & 255);
                    s_r = (Byte)(previousOptions >> 16 & 255);
                    s_g = (Byte)(previousOptions >> 8 & 255);
                    s_b = (Byte)(previousOptions & 255);
                    if (lastCategory[queryEnabled + i] < 255)
                    {
                        sFilter = (Byte)((sFilter * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_r = (Byte)((s_r * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_g = (Byte)((s_g * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_b = (Byte)((s_b * lastCategory[queryEnabled + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        k1 = (Byte)(255 - b_Filter);
                        k2 = (Byte)(255 - sFilter);
                        m = sFilter * b_Filter;
                        b_r = (Byte)((2 * s_r < sFilter ? 2 * s_r * b_r + s_r * k1 + b_r * k2 : m - 2 * (b_Filter - b_r) * (sFilter - s_r) + s_r * k1 + b_r * k2 + 255) >> 8);
                        b_g = (Byte)((2 * s_g < sFilter ? 2 * s_g * b_g + s_g * k1 + b_g * k2 : m - 2 * (b_Filter - b_g) * (sFilter - s_g) + s_g * k1 + b_g * k2 + 255) >> 8);
                        b_b = (Byte)((2 * s_b < sFilter ? 2 * s_b * b_b + s_b * k1 + b_b * k2 : m - 2 * (b_Filter - b_b) * (sFilter - s_b) + s_b * k1 + b_b * k2 + 255) >> 8);
                        userDataAvailable[childUrl + 3 * i] = b_r;
                        userDataAvailable[childUrl + 3 * i + 1] = b_g;
                        userDataAvailable[childUrl + 3 * i + 2] = b_b;
                    }
                }
            }
        }
        /// <summary>
        /// Gray destination with one byte per pixel at offset + i. The source holds two bytes per
        /// pixel at offset + 2·i: the first is read as the gray value and the second as its alpha.
        /// That is why the zero test below checks s_Filter.
        /// </summary>
        internal override void ResolveQueue(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Byte[] previousOptions, Int32 lastCategory, Byte[] queryEnabled, Int32 managerAvailable)
        {
            Int32 i;
            // The destination is treated as opaque, so k1 is 0 and m2 is the source alpha times
            // 255.
            const Byte b_Filter = 255;
            Byte s_Filter, sFilter, b_g;
            for (i = 0; i < sessionToken; i++)
            {
                if (queryEnabled[managerAvailable + i] != 0)
                {
                    b_g = userDataAvailable[childUrl + i];
                    sFilter = previousOptions[lastCategory + 2 * i];
                    s_Filter = previousOptions[lastCategory + 2 * i + 1];
                    if (queryEnabled[managerAvailable + i] < 255)
                    {
                        // Both the gray value and its alpha are scaled by the mask, with the same
                        // rounding as the color methods.
                        s_Filter = (Byte)((s_Filter * queryEnabled[managerAvailable + i] + 255) >> 8);
                        sFilter = (Byte)((sFilter * queryEnabled[managerAvailable + i] + 255) >> 8);
                    }
                    if (s_Filter != 0)
                    {
                        Byte k1 = (Byte)(255 - b_Filter);
                        Byte k2 = (Byte)(255 - s_Filter);
                        Int32 m2 = s_Filter * b_Filter;
                        // Single-channel hard light. Opaque example: gray 50 over 100 takes the
                        // multiply branch, 2·50·100 = 10000, and >>8 gives 39. Gray 200 over 100
                        // takes the screen branch, (65025 − 2·155·55 + 255)>>8 = 188.
                        b_g = (Byte)((2 * sFilter < s_Filter ? 2 * sFilter * b_g + sFilter * k1 + b_g * k2 : m2 - 2 * (b_Filter - b_g) * (s_Filter - sFilter) + sFilter * k1 + b_g * k2 + 255) >> 8);
                        userDataAvailable[childUrl + i] = b_g;
                    }
                }
            }
        }
        /// <summary>
        /// Packed source: bits 8–15 become sFilter and bits 0–7 become s_Filter. Here sFilter acts
        /// as the alpha (it is tested against zero and feeds k2 and m2) and s_Filter as the gray
        /// value. These roles are the reverse of the ones the same names have in the byte-array
        /// overload.
        /// </summary>
        internal override void ResolveQueue(Byte[] userDataAvailable, Int32 childUrl, Int32 sessionToken, Int32 previousOptions, Byte[] lastCategory, Int32 queryEnabled)
        {
            Int32 i;
            const Byte b_Filter = 255;
            Byte sFilter, s_Filter, b_g;
            for (i = 0; i < sessionToken; i++)
            {
                if (lastCategory[queryEnabled + i] != 0)
                {
                    b_g = userDataAvailable[childUrl + i];
                    // Unpacked for each pixel because the mask scaling overwrites both locals.
                    // Bits above 15 of the packed value are ignored.
                    sFilter = (Byte)(previousOptions >> 8 & 255);
                    s_Filter = (Byte)(previousOptions & 255);
                    if (lastCategory[queryEnabled + i] < 255)
                    {
                        sFilter = (Byte)((sFilter * lastCategory[queryEnabled + i] + 255) >> 8);
                        s_Filter = (Byte)((s_Filter * lastCategory[queryEnabled + i] + 255) >> 8);
                    }
                    if (sFilter != 0)
                    {
                        Byte k1 = (Byte)(255 - b_Filter);
                        Byte k2 = (Byte)(255 - sFilter);
                        Int32 m2 = sFilter * b_Filter;
                        // Same gray hard light as the byte-array form, with the two locals' roles
                        // exchanged.
                        b_g = (Byte)((2 * s_Filter < sFilter ? 2 * s_Filter * b_g + s_Filter * k1 + b_g * k2 : m2 - 2 * (b_Filter - b_g) * (sFilter - s_Filter) + s_Filter * k1 + b_g * k2 + 255) >> 8);
                        userDataAvailable[childUrl + i] = b_g;
                    }
                }
            }
        }
    }
}
