/*
 * Blends source pixels into a destination buffer using the soft-light compositing formula in
 * premultiplied form, weighted per pixel by an 8-bit mask. The four JoinBookmark overloads cover
 * two destination layouts: packed ARGB ints, with alpha in bits 24–31 then red, green and blue,
 * and byte buffers holding four bytes per pixel in R, G, B, A order. Each layout takes either a
 * source array with its own offset or one solid ARGB colour. Every overload walks containerCount
 * pixels from the given offsets and skips pixels whose mask byte or scaled source alpha is zero.
 * Blended pixels are written back into messageCache in place.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;


namespace MivaFen.Render.Xamarin.Mac
    {
    /// <summary>
    /// The blend works in doubles from 0 to 1: cR, cG, cB and cA hold source channel times mask,
    /// and wR, wG, wB and wA hold the destination channels read as stored.
    /// </summary>
    internal class ComponentSet : PaneLayout
        {
        /// <summary>
        /// Array source onto ARGB ints. messageCache from fontList is the destination,
        /// currentAddress from uriHandle is the source, and dataCache from addressHandle holds one
        /// mask byte per pixel. Each of the three ranges must hold containerCount entries past its
        /// offset, or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle)
            {
            byte alpha, resultA, resultR, resultG, resultB;

            for (var index = 0; index < containerCount; index++)
                {
                // A zero mask byte leaves the destination pixel untouched and reads nothing from
                // it.
                if (dataCache[addressHandle + index] != 0)
                    {
                    // alpha keeps the unmasked source alpha here, which cA below relies on; it is
                    // overwritten with the masked value only after cA is computed.
                    alpha = (byte)((currentAddress[uriHandle + index] >> 24) & 0xFF);
                    var tmpR = (byte)((currentAddress[uriHandle + index] >> 16) & 0xFF);
                    var tmpG = (byte)((currentAddress[uriHandle + index] >> 8) & 0xFF);
                    var tmpB = (byte)(currentAddress[uriHandle + index] & 0xFF);

                    // Dividing by 255*255 turns the product of a channel and a mask byte into a
                    // 0..1 fraction, for example tmpR 51 with mask 255 gives 51*255/65025 = 0.2.
                    // Source channels enter the formula as stored, scaled only by the mask.
                    var cR = tmpR * dataCache[addressHandle + index] / (255.0 * 255);
                    var cG = tmpG * dataCache[addressHandle + index] / (255.0 * 255);
                    var cB = tmpB * dataCache[addressHandle + index] / (255.0 * 255);
                    var cA = alpha * dataCache[addressHandle + index] / (255.0 * 255);

                    // cA is zero exactly when the source alpha byte is zero, since the mask is
                    // already known to be nonzero.
                    if (cA > 0)
                        {
                        resultA = (byte)((messageCache[fontList + index] >> 24) & 0xFF);
                        resultR = (byte)((messageCache[fontList + index] >> 16) & 0xFF);
                        resultG = (byte)((messageCache[fontList + index] >> 8) & 0xFF);
                        resultB = (byte)((messageCache[fontList + index]) & 0xFF);
                        var wR = resultR / 255.0;
                        var wG = resultG / 255.0;
                        var wB = resultB / 255.0;
                        // A zero destination alpha is replaced by 1 so that the divisions wR / wA
                        // below stay finite; such a pixel gets wA = 1/255, about 0.0039.
                        var wA = (resultA == 0 ? 1 : resultA) / 255.0;

                        // Integer approximation of alpha*mask/255 for the output alpha, for
                        // example 255 with mask 128 gives 32895 >> 8 = 128. At mask 255 the
                        // expression returns alpha unchanged, so the test only saves work.
                        if (dataCache[addressHandle + index] < 255)
                            {
                            alpha = (byte)((alpha * dataCache[addressHandle + index] + 255) >> 8);
                            }

                        // Three branches of the soft-light formula, chosen per channel. Example
                        // for the first: cA 1, cR 0.2, wR 0.5, wA 1 gives 0.5*(1 + 0.5*(0.4 - 1))
                        // = 0.35, a darkening because the source is below half.
                        if (2 * cR < cA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else if (8 * wR <= wA)
                            {
                            // Reached when 2*cR >= cA and the destination is at most an eighth of
                            // its alpha. For example cR 0.8, cA 1, wR 0.1, wA 1 gives 0.1*(1 +
                            // 0.9*0.6*2.2), about 0.219.
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA) * (3 - 8 * wR / wA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else
                            {
                            // Square-root branch for brighter destinations. For example cR 0.8, cA
                            // 1, wR 0.5, wA 1 gives 0.5 + (0.7071 - 0.5)*0.6, about 0.624.
                            wR = wR * cA + (Math.Sqrt(wR / wA) * wA - wR) * (2 * cR - cA) + cR * (1 - wA) + wR * (1 - cA);
                            }

                        // Green and blue repeat the red branches with their own values, so one
                        // pixel may take a different branch per channel.
                        if (2 * cG < cA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else if (8 * wG <= wA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA) * (3 - 8 * wG / wA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else
                            {
                            wG = wG * cA + (Math.Sqrt(wG / wA) * wA - wG) * (2 * cG - cA) + cG * (1 - wA) + wG * (1 - cA);
                            }

                        if (2 * cB < cA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else if (8 * wB <= wA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA) * (3 - 8 * wB / wA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else
                            {
                            wB = wB * cA + (Math.Sqrt(wB / wA) * wA - wB) * (2 * cB - cA) + cB * (1 - wA) + wB * (1 - cA);
                            }

                        // Adding 0.5 before the cast rounds to the nearest byte, for example
                        // 0.35*255 + 0.5 = 89.75 becomes 89.
                        resultR = (byte)(wR * 255.0 + 0.5);
                        resultG = (byte)(wG * 255.0 + 0.5);
                        resultB = (byte)(wB * 255.0 + 0.5);

                        // Alpha union a + b - a*b/255. A masked source alpha of 128 over
                        // destination 255 stays 255, and over destination 0 gives 128.
                        resultA = (byte)(alpha + resultA - ((alpha * resultA + 255) >> 8));

                        // The four parts occupy disjoint bits, so + acts like |. An alpha of 128
                        // or more lands in the sign bit of the int.
                        messageCache[fontList + index] = (resultA << 24) + (resultR << 16) + (resultG << 8) + resultB;
                        }
                    }
                }
            }

        /// <summary>
        /// Solid-colour variant for ARGB ints. currentAddress is one packed ARGB colour, and the
        /// mask is uriHandle read from offset dataCache; note the mask array and its offset come
        /// last here, in a different order from the array overload.
        /// </summary>
        internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache)
            {
            byte blue, red, green, alpha;
            // The colour is the same for every pixel, so its channels are unpacked once before the
            // loop.
            var tmpA = (byte)((currentAddress >> 24) & 0xFF);
            var tmpR = (byte)((currentAddress >> 16) & 0xFF);
            var tmpG = (byte)((currentAddress >> 8) & 0xFF);
            var tmpB = (byte)(currentAddress & 0xFF);

            for (var index = 0; index < containerCount; index++)
                {
                if (uriHandle[dataCache + index] != 0)
                    {
                    // Only the mask byte varies per pixel, so cR..cA differ between pixels only
                    // through it.
                    var cR = tmpR * uriHandle[dataCache + index] / (255.0 * 255);
                    var cG = tmpG * uriHandle[dataCache + index] / (255.0 * 255);
                    var cB = tmpB * uriHandle[dataCache + index] / (255.0 * 255);
                    var cA = tmpA * uriHandle[dataCache + index] / (255.0 * 255);

                    if (cA > 0)
                        {
                        blue = (byte)((messageCache[fontList + index] >> 24) & 0xFF);
                        red = (byte)((messageCache[fontList + index] >> 16) & 0xFF);
                        green = (byte)((messageCache[fontList + index] >> 8) & 0xFF);
                        alpha = (byte)((messageCache[fontList + index]) & 0xFF);
                        var wR = red / 255.0;
                        var wG = green / 255.0;
                        var wB = alpha / 255.0;
                        // wA comes from blue, the alpha byte, with the same zero-to-1 substitution
                        // as the array overload.
                        var wA = (blue == 0 ? 1 : blue) / 255.0;

                        // tmpA is hoisted out of the loop and read by every pixel, so it must not
                        // be masked in place. Doing so would compound the mask across pixels: 255
                        // with mask 128 twice would become 128, then 64.
                        var maskedA = tmpA;
                        if (uriHandle[dataCache + index] < 255)
                            {
                            maskedA = (byte)((tmpA * uriHandle[dataCache + index] + 255) >> 8);
                            }

                        // With a partly transparent source the unchanged share wR*(1 - cA)
                        // survives. For example cR 0.1, cA 0.5, wR 0.5, wA 1 gives 0.5*(0.5 +
                        // 0.5*(0.2 - 0.5)) + 0.25 = 0.425.
                        if (2 * cR < cA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else if (8 * wR <= wA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA) * (3 - 8 * wR / wA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else
                            {
                            wR = wR * cA + (Math.Sqrt(wR / wA) * wA - wR) * (2 * cR - cA) + cR * (1 - wA) + wR * (1 - cA);
                            }

                        if (2 * cG < cA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else if (8 * wG <= wA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA) * (3 - 8 * wG / wA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else
                            {
                            wG = wG * cA + (Math.Sqrt(wG / wA) * wA - wG) * (2 * cG - cA) + cG * (1 - wA) + wG * (1 - cA);
                            }

                        if (2 * cB < cA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else if (8 * wB <= wA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA) * (3 - 8 * wB / wA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else
                            {
                            wB = wB * cA + (Math.Sqrt(wB / wA) * wA - wB) * (2 * cB - cA) + cB * (1 - wA) + wB * (1 - cA);
                            }

                        red = (byte)(wR * 255.0 + 0.5);
                        green = (byte)(wG * 255.0 + 0.5);
                        alpha = (byte)(wB * 255.0 + 0.5);

                        // Output alpha is the union of the per-pixel maskedA and the destination
                        // alpha.
                        blue = (byte)(maskedA + blue - ((maskedA * blue + 255) >> 8));

                        // Repacked as A, R, G, B from blue, red, green, alpha in that order.
                        messageCache[fontList + index] = (blue << 24) + (red << 16) + (green << 8) + alpha;
                        }
                    }
                }
            }

        /// <summary>
        /// Array source onto byte buffers of four bytes per pixel in R, G, B, A order. Pixel i sits
        /// at offset + 4*i in both messageCache and currentAddress, while the mask uses one byte
        /// per pixel at addressHandle + i.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle)
            {
            byte blue, red, green, alpha;

            for (var index = 0; index < containerCount; index++)
                {
                if (dataCache[addressHandle + index] != 0)
                    {
                    // Source bytes are read in R, G, B, A order, unlike the ARGB unpacking of the
                    // int overloads.
                    var tmpR = currentAddress[uriHandle + (4 * index)];
                    var tmpG = currentAddress[uriHandle + (4 * index) + 1];
                    var tmpB = currentAddress[uriHandle + (4 * index) + 2];
                    var tmpA = currentAddress[uriHandle + (4 * index) + 3];

                    var cR = tmpR * dataCache[addressHandle + index] / (255.0 * 255);
                    var cG = tmpG * dataCache[addressHandle + index] / (255.0 * 255);
                    var cB = tmpB * dataCache[addressHandle + index] / (255.0 * 255);
                    var cA = tmpA * dataCache[addressHandle + index] / (255.0 * 255);

                    if (cA > 0)
                        {
                        red = messageCache[fontList + (4 * index)];
                        green = messageCache[fontList + (4 * index) + 1];
                        blue = messageCache[fontList + (4 * index) + 2];
                        alpha = messageCache[fontList + (4 * index) + 3];
                        var wR = red / 255.0;
                        var wG = green / 255.0;
                        var wB = blue / 255.0;
                        // A zero destination alpha becomes 1/255 here too, keeping wR / wA finite.
                        var wA = (alpha == 0 ? 1 : alpha) / 255.0;

                        if (dataCache[addressHandle + index] < 255)
                            {
                            // Masking tmpA in place is harmless here because it is re-read from
                            // the array for every pixel.
                            tmpA = (byte)((tmpA * dataCache[addressHandle + index] + 255) >> 8);
                            }

                        // Over a transparent black destination, with wR 0 and wA 1/255, only cR*(1
                        // - wA) remains. cR 0.2 then gives about 0.1992, which rounds to byte 51.
                        if (2 * cR < cA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else if (8 * wR <= wA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA) * (3 - 8 * wR / wA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else
                            {
                            wR = wR * cA + (Math.Sqrt(wR / wA) * wA - wR) * (2 * cR - cA) + cR * (1 - wA) + wR * (1 - cA);
                            }

                        if (2 * cG < cA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else if (8 * wG <= wA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA) * (3 - 8 * wG / wA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else
                            {
                            wG = wG * cA + (Math.Sqrt(wG / wA) * wA - wG) * (2 * cG - cA) + cG * (1 - wA) + wG * (1 - cA);
                            }

                        if (2 * cB < cA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else if (8 * wB <= wA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA) * (3 - 8 * wB / wA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else
                            {
                            wB = wB * cA + (Math.Sqrt(wB / wA) * wA - wB) * (2 * cB - cA) + cB * (1 - wA) + wB * (1 - cA);
                            }

                        // Rounded to the nearest byte, as in the other overloads.
                        red = (byte)(wR * 255.0 + 0.5);
                        green = (byte)(wG * 255.0 + 0.5);
                        blue = (byte)(wB * 255.0 + 0.5);
                        // Alpha union of the masked source alpha and the destination alpha.
                        alpha = (byte)(tmpA + alpha - ((tmpA * alpha + 255) >> 8));

                        // Written back in the same R, G, B, A order it was read in.
                        messageCache[fontList + (4 * index)] = red;
                        messageCache[fontList + (4 * index) + 1] = green;
                        messageCache[fontList + (4 * index) + 2] = blue;
                        messageCache[fontList + (4 * index) + 3] = alpha;
                        }
                    }
                }
            }

        /// <summary>
        /// Solid ARGB colour onto four-byte R, G, B, A buffers. The colour is unpacked from its int
        /// as A, R, G, B, but stored into the bytes as R, G, B, A.
        /// </summary>
        internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache)
            {
            byte blue, red, green, alpha;
            // Unpacked once before the loop, so every per-pixel change must go through copies such
            // as maskedA.
            var tmpA = (byte)((currentAddress >> 24) & 0xFF);
            var tmpR = (byte)((currentAddress >> 16) & 0xFF);
            var tmpG = (byte)((currentAddress >> 8) & 0xFF);
            var tmpB = (byte)(currentAddress & 0xFF);

            for (var index = 0; index < containerCount; index++)
                {
                if (uriHandle[dataCache + index] != 0)
                    {
                    // Only the mask byte scales these; a mask of 0 never reaches here.
                    var cR = tmpR * uriHandle[dataCache + index] / (255.0 * 255);
                    var cG = tmpG * uriHandle[dataCache + index] / (255.0 * 255);
                    var cB = tmpB * uriHandle[dataCache + index] / (255.0 * 255);
                    var cA = tmpA * uriHandle[dataCache + index] / (255.0 * 255);

                    if (cA > 0)
                        {
                        red = messageCache[fontList + (4 * index)];
                        green = messageCache[fontList + (4 * index) + 1];
                        blue = messageCache[fontList + (4 * index) + 2];
                        alpha = messageCache[fontList + (4 * index) + 3];
                        var wR = red / 255.0;
                        var wG = green / 255.0;
                        var wB = blue / 255.0;
                        var wA = (alpha == 0 ? 1 : alpha) / 255.0;

                        // A per-pixel copy of the shared tmpA, for the same reason as in the int
                        // solid overload.
                        var maskedA = tmpA;
                        if (uriHandle[dataCache + index] < 255)
                            {
                            maskedA = (byte)((tmpA * uriHandle[dataCache + index] + 255) >> 8);
                            }

                        // Soft-light branches, identical to the other overloads.
                        if (2 * cR < cA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else if (8 * wR <= wA)
                            {
                            wR = wR * (cA + (1 - wR / wA) * (2 * cR - cA) * (3 - 8 * wR / wA)) + cR * (1 - wA) + wR * (1 - cA);
                            }
                        else
                            {
                            wR = wR * cA + (Math.Sqrt(wR / wA) * wA - wR) * (2 * cR - cA) + cR * (1 - wA) + wR * (1 - cA);
                            }

                        if (2 * cG < cA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else if (8 * wG <= wA)
                            {
                            wG = wG * (cA + (1 - wG / wA) * (2 * cG - cA) * (3 - 8 * wG / wA)) + cG * (1 - wA) + wG * (1 - cA);
                            }
                        else
                            {
                            wG = wG * cA + (Math.Sqrt(wG / wA) * wA - wG) * (2 * cG - cA) + cG * (1 - wA) + wG * (1 - cA);
                            }

                        if (2 * cB < cA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else if (8 * wB <= wA)
                            {
                            wB = wB * (cA + (1 - wB / wA) * (2 * cB - cA) * (3 - 8 * wB / wA)) + cB * (1 - wA) + wB * (1 - cA);
                            }
                        else
                            {
                            wB = wB * cA + (Math.Sqrt(wB / wA) * wA - wB) * (2 * cB - cA) + cB * (1 - wA) + wB * (1 - cA);
                            }

                        // Rounded to the nearest byte.
                        red = (byte)(wR * 255.0 + 0.5);
                        green = (byte)(wG * 255.0 + 0.5);
                        blue = (byte)(wB * 255.0 + 0.5);
                        // Alpha union of maskedA and the destination alpha.
                        alpha = (byte)(maskedA + alpha - ((maskedA * alpha + 255) >> 8));

                        // Written back in R, G, B, A byte order.
                        messageCache[fontList + (4 * index)] = red;
                        messageCache[fontList + (4 * index) + 1] = green;
                        messageCache[fontList + (4 * index) + 2] = blue;
                        messageCache[fontList + (4 * index) + 3] = alpha;
                        }
                    }
                }
            }
        }
    }
