/*
 * Blends runs of pixels into a destination buffer under a per-pixel byte coverage mask. Each
 * method name has two overloads: one takes a run of source pixels and the other applies one packed
 * colour across the whole run. The layouts are packed 32-bit ARGB ints, four-byte R, G, B, A,
 * three-byte R, G, B with no destination alpha, two-byte value-plus-alpha pairs, and single value
 * bytes. Every method halves the source alpha, scales it by the mask, and skips a pixel when that
 * leaves nothing to apply. Channels are then mixed with a floating-point weight truncated back to
 * bytes. Where the destination has an alpha below 255, the new alpha is sa + da − sa·da and the
 * weight is divided by it, so colour stays unpremultiplied.
 */
using System;
using System.IO.Compression;

namespace MivaFen.Render.Xamarin.iOS {
    internal class ComponentDesigner : FileScope
    {
        /// <summary>
        /// Run overload for packed ARGB ints. Source int i is at containerSet + i, destination int
        /// i at nextData + i, and its mask byte at userDataHeader + i, for childId pixels. Only the
        /// array indexers check bounds, so each array must hold its offset plus the count.
        /// </summary>
        internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte multiplierAlpha;
            Byte r;
            Byte g;
            Byte b;
            Byte destinationAlpha;
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Double inverseAlpha;
            Double multiplierAlphaIP;

            for (Int32 count = 0; count < childId; ++count)
            {
                // Source alpha times mask, rounded by adding 255 before the divide-by-256 shift,
                // then halved. For example, alpha 200 with mask 128 gives (25600 + 255) >> 8 =
                // 100, halved to 50; alpha 255 with mask 255 gives 255, halved to 127.
                multiplierAlpha = (Byte)((((sessionLength[containerSet + count] >> 24) & 0xFF) * syncObjectSet[userDataHeader + count] + (255)) >> 8);
                multiplierAlpha >>= 1;

                // A zero weight leaves the destination pixel exactly as it was.
                if (multiplierAlpha != 0)
                {
                    if (multiplierAlpha == 255)
                    {
                        nodeInitialized[nextData + count] = sessionLength[containerSet + count];
                    }
                    else
                    {
                        // Source colour bytes come from the R, G and B positions of the ARGB int;
                        // its alpha has already gone into the weight.
                        r = (Byte)((sessionLength[containerSet + count] >> 16) & 0xFF);
                        g = (Byte)((sessionLength[containerSet + count] >> 8) & 0xFF);
                        b = (Byte)((sessionLength[containerSet + count]) & 0xFF);

                        // The & 0xFF is needed because >> on a negative int fills with one bits,
                        // and any pixel with alpha 128 or more is negative.
                        destinationAlpha = (Byte)(nodeInitialized[nextData + count] >> 24 & 0xFF);
                        destinationRed = (Byte)(nodeInitialized[nextData + count] >> 16 & 0xFF);
                        destinationGreen = (Byte)(nodeInitialized[nextData + count] >> 8 & 0xFF);
                        destinationBlue = (Byte)(nodeInitialized[nextData + count] & 0xFF);

                        // The weight as a fraction of 255.
                        multiplierAlphaIP = multiplierAlpha / (Double)255;

                        // Over a non-opaque destination, the combined alpha is da + sa − da·sa and
                        // the weight becomes sa divided by it, so the stored colour stays
                        // unpremultiplied. Over a fully transparent destination, the combined
                        // alpha equals sa and the weight becomes 1, so the source colour replaces
                        // the old one. The divisor cannot be zero because sa is non-zero here.
                        if (destinationAlpha != 255)
                        {
                            Double withMarked = destinationAlpha / (Double)255;
                            var shapeScope = withMarked + multiplierAlphaIP - withMarked * multiplierAlphaIP;

                            // The cast truncates toward zero rather than rounding.
                            destinationAlpha = (Byte)(shapeScope * (Double)255);
                            multiplierAlphaIP /= shapeScope;
                        }

                        // The share of the old colour that survives the mix.
                        inverseAlpha = 1 - multiplierAlphaIP;

                        // Each channel is a linear mix by the weight, truncated by the cast. The
                        // weight never exceeds 1, so the result stays within a byte.
                        destinationBlue = (Byte)((destinationBlue * inverseAlpha + b * multiplierAlphaIP));
                        destinationGreen = (Byte)((destinationGreen * inverseAlpha + g * multiplierAlphaIP));
                        destinationRed = (Byte)((destinationRed * inverseAlpha + r * multiplierAlphaIP));

                        // Repacks the pixel as A, R, G, B. An alpha of 128 or more lands in the
                        // sign bit, which gives the intended bit pattern as a negative int under
                        // unchecked arithmetic, the C# default.
                        nodeInitialized[nextData + count] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for packed ARGB ints: the single ARGB colour in sessionLength is
        /// blended into childId destination ints from nextData, weighted per pixel by the mask
        /// bytes starting at syncObjectSet.
        /// </summary>
        internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            // The colour is unpacked once outside the loop because it is the same for every pixel.
            Byte multiplierAlpha = (Byte)((sessionLength >> 24) & 0xFF);
            Byte r = (Byte)((sessionLength >> 16) & 0xFF);
            Byte g = (Byte)((sessionLength >> 8) & 0xFF);
            Byte b = (Byte)((sessionLength) & 0xFF);

            Byte destinationAlpha;
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Byte localAlpha;
            Double inverseAlpha;
            Double multiplierAlphaIP;

            for (Int32 count = 0; count < childId; ++count)
            {
                // Addition binds tighter than the shift, so this is (colour alpha × mask + 255) >>
                // 8, halved on the next line as in the run overload.
                localAlpha = (Byte)(multiplierAlpha * containerSet[syncObjectSet + count] + (255) >> 8);
                localAlpha >>= 1;

                if (localAlpha != 0)
                {
                    if (localAlpha == 255)
                    {
                        nodeInitialized[nextData + count] = sessionLength;
                    }
                    else
                    {
                        destinationAlpha = (Byte)(nodeInitialized[nextData + count] >> 24 & 0xFF);
                        destinationRed = (Byte)(nodeInitialized[nextData + count] >> 16 & 0xFF);
                        destinationGreen = (Byte)(nodeInitialized[nextData + count] >> 8 & 0xFF);
                        destinationBlue = (Byte)(nodeInitialized[nextData + count] & 0xFF);

                        // The weight as a fraction of 255. It is rescaled below when the
                        // destination is not opaque.
                        multiplierAlphaIP = localAlpha / (Double)255;

                        // Same alpha union and weight correction as the run overload.
                        if (destinationAlpha != 255)
                        {
                            Double withVoid = destinationAlpha / (Double)255;
                            var clipParameter = withVoid + multiplierAlphaIP - withVoid * multiplierAlphaIP;

                            destinationAlpha = (Byte)(clipParameter * (Double)255);
                            multiplierAlphaIP /= clipParameter;
                        }

                        inverseAlpha = 1 - multiplierAlphaIP;

                        destinationBlue = (Byte)((destinationBlue * inverseAlpha + b * multiplierAlphaIP));
                        destinationGreen = (Byte)((destinationGreen * inverseAlpha + g * multiplierAlphaIP));
                        destinationRed = (Byte)((destinationRed * inverseAlpha + r * multiplierAlphaIP));

                        // Repacked as A, R, G, B in the same layout that was read.
                        nodeInitialized[nextData + count] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Run overload for byte buffers with four bytes per pixel in R, G, B, A order; pixel i is
        /// at offset + 4·i in both source and destination, with one mask byte per pixel. Here the
        /// mask is not folded into a byte alpha first but multiplied straight into a floating
        /// weight.
        /// </summary>
        internal override void BatchBuildLine(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte multiplierAlpha;
            Byte r;
            Byte g;
            Byte b;
            Byte destinationAlpha;
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            for (Int32 count = 0; count < childId; ++count)
            {
                // A zero mask byte skips the pixel before any source bytes are read.
                if (syncObjectSet[userDataHeader + count] != 0)
                {
                    multiplierAlpha = sessionLength[containerSet + 4 * count + 3];
                    // This is integer halving, so a source alpha of 1 becomes 0 and that pixel is
                    // skipped.
                    multiplierAlpha /= 2;
                    if (multiplierAlpha != 0)
                    {
                        r = sessionLength[containerSet + 4 * count];
                        g = sessionLength[containerSet + 4 * count + 1];
                        b = sessionLength[containerSet + 4 * count + 2];

                        destinationAlpha = nodeInitialized[nextData + 4 * count + 3];
                        destinationRed = nodeInitialized[nextData + 4 * count];
                        destinationGreen = nodeInitialized[nextData + 4 * count + 1];
                        destinationBlue = nodeInitialized[nextData + 4 * count + 2];


                        // Weight = mask × halved alpha / 255 / 255. For example, mask 255 with
                        // alpha 255 (halved to 127) gives 32385 / 65025 ≈ 0.498.
                        var localAlpha1 = (syncObjectSet[userDataHeader + count] * multiplierAlpha) / (Double)255 / 255;

                        // An opaque destination keeps alpha 255 and the plain weight. Otherwise
                        // the alpha becomes the union of both alphas and the weight is divided by
                        // it.
                        if (destinationAlpha != 255)
                        {
                            Double withVoid = destinationAlpha / (Double)255;
                            var clipParameter = withVoid + localAlpha1 - withVoid * localAlpha1;

                            destinationAlpha = (Byte)(clipParameter * (Double)255);
                            localAlpha1 /= clipParameter;
                        }

                        var destinationProperty1 = 1 - localAlpha1;
                        destinationBlue = (Byte)((destinationBlue * destinationProperty1 + b * localAlpha1));
                        destinationGreen = (Byte)((destinationGreen * destinationProperty1 + g * localAlpha1));
                        destinationRed = (Byte)((destinationRed * destinationProperty1 + r * localAlpha1));

                        // Channels go back in the same R, G, B, A order they were read.
                        nodeInitialized[nextData + 4 * count] = destinationRed;
                        nodeInitialized[nextData + 4 * count + 1] = destinationGreen;
                        nodeInitialized[nextData + 4 * count + 2] = destinationBlue;
                        nodeInitialized[nextData + 4 * count + 3] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for four-byte R, G, B, A pixels. The colour arrives as a packed
        /// ARGB int, and only its colour bytes are unpacked up front.
        /// </summary>
        internal override void BatchBuildLine(Byte[] nodeInitialized, int nextData, int childId, int sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            Byte multiplierAlpha;
            Byte r = (Byte)((sessionLength >> 16) & 0xFF);
            Byte g = (Byte)((sessionLength >> 8) & 0xFF);
            Byte b = (Byte)((sessionLength) & 0xFF);
            Byte destinationAlpha;
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Double inverseAlpha;
            Double multiplierAlphaIP;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (containerSet[syncObjectSet + count] != 0)
                {
                    // The alpha is reloaded from the colour for each pixel because the mask
                    // scaling below overwrites this variable.
                    multiplierAlpha = (Byte)((sessionLength >> 24) & 0xFF);
                    multiplierAlpha /= 2;
                    if (multiplierAlpha != 0)
                    {
                        // Halved alpha times mask, rounded by the +255 and >> 8. For example,
                        // colour alpha 255 halves to 127, and with mask 255 this gives (32385 +
                        // 255) >> 8 = 127.
                        multiplierAlpha = (Byte)((multiplierAlpha * containerSet[syncObjectSet + count] + (255)) >> 8);

                        if (multiplierAlpha == 255)
                        {
                            nodeInitialized[nextData + 4 * count] = r;
                            nodeInitialized[nextData + 4 * count + 1] = g;
                            nodeInitialized[nextData + 4 * count + 2] = b;
                            nodeInitialized[nextData + 4 * count + 3] = multiplierAlpha;
                        }
                        else
                        {

                            // Current destination bytes, read from their R, G, B, A slots.
                            destinationAlpha = nodeInitialized[nextData + 4 * count + 3];
                            destinationRed = nodeInitialized[nextData + 4 * count];
                            destinationGreen = nodeInitialized[nextData + 4 * count + 1];
                            destinationBlue = nodeInitialized[nextData + 4 * count + 2];

                            multiplierAlphaIP = multiplierAlpha / (Double)255;

                            // Same alpha union and weight rescale as the other colour overloads.
                            if (destinationAlpha != 255)
                            {
                                Double withMarked = destinationAlpha / (Double)255;
                                var shapeScope = withMarked + multiplierAlphaIP - withMarked * multiplierAlphaIP;

                                destinationAlpha = (Byte)(shapeScope * (Double)255);
                                multiplierAlphaIP /= shapeScope;
                            }

                            inverseAlpha = 1 - multiplierAlphaIP;

                            destinationBlue = (Byte)((destinationBlue * inverseAlpha + b * multiplierAlphaIP));
                            destinationGreen = (Byte)((destinationGreen * inverseAlpha + g * multiplierAlphaIP));
                            destinationRed = (Byte)((destinationRed * inverseAlpha + r * multiplierAlphaIP));

                            // Written back in R, G, B, A order with the combined alpha last.
                            nodeInitialized[nextData + 4 * count] = destinationRed;
                            nodeInitialized[nextData + 4 * count + 1] = destinationGreen;
                            nodeInitialized[nextData + 4 * count + 2] = destinationBlue;
                            nodeInitialized[nextData + 4 * count + 3] = destinationAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends source pixels of two bytes each (value, then alpha) into destination pixels of
        /// one byte each, which have no alpha of their own. The destination value is simply mixed
        /// toward the source value.
        /// </summary>
        internal override void NavigateProcess(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte fs;
            Byte m;
            Byte destinationAlpha;

            Double inverseAlpha;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (syncObjectSet[userDataHeader + count] != 0)
                {
                    // Source alpha is the second byte of each pair, halved with integer division.
                    fs = sessionLength[containerSet + 2 * count + 1];
                    fs /= 2;
                    
                    if (fs != 0)
                    {
                        m = sessionLength[containerSet + 2 * count];
                        // The destination is one byte per pixel, so it is indexed by count alone
                        // while the source uses 2·count.
                        destinationAlpha = nodeInitialized[nextData + count];

                        // Weight = mask × halved alpha / 65025. For example, mask 128 with source
                        // alpha 200 (halved to 100) gives 12800 / 65025 ≈ 0.197, so a destination
                        // of 0 under a source value of 255 becomes (Byte)50.2 = 50.
                        var localAlpha1 = (syncObjectSet[userDataHeader + count] * fs) / (Double)255 / 255;

                        inverseAlpha = 1 - localAlpha1;
                        destinationAlpha = (Byte)((destinationAlpha * inverseAlpha + m * localAlpha1));

                        nodeInitialized[nextData + count] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for single-byte pixels: the value is the int's low byte, its alpha
        /// is bits 8–15, and higher bytes are ignored.
        /// </summary>
        internal override void NavigateProcess(Byte[] nodeInitialized, int nextData, int childId, int sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            Byte multiplierAlpha;
            Byte m = (Byte)((sessionLength) & 0xFF);
            Byte destinationAlpha;

            Double inverseAlpha;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (containerSet[syncObjectSet + count] != 0)
                {
                    // Reloaded and halved for each pixel; a colour alpha of 0 or 1 halves to 0 and
                    // skips every pixel.
                    multiplierAlpha = (Byte)((sessionLength >> 8) & 0xFF);
                    multiplierAlpha /= 2;

                    if (multiplierAlpha != 0)
                    {
                        destinationAlpha = nodeInitialized[nextData + count];

                        var localAlpha1 = (containerSet[syncObjectSet + count] * multiplierAlpha) / (Double)255 / 255;

                        inverseAlpha = 1 - localAlpha1;
                        destinationAlpha = (Byte)((destinationAlpha * inverseAlpha + m * localAlpha1));

                        nodeInitialized[nextData + count] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte value-plus-alpha source pixels into two-byte value-plus-alpha
        /// destination pixels. The value is mixed like a colour channel, and the destination alpha
        /// is combined as in the four-byte overloads.
        /// </summary>
        internal override void DisconnectForm(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte fs;
            Byte x;
            Byte y;

            Byte fa;

            Double inverseAlpha;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (syncObjectSet[userDataHeader + count] != 0)
                {
                    fs = sessionLength[containerSet + 2 * count + 1];
                    fs /= 2;
                    
                    if (fs != 0)
                    {
                        x = sessionLength[containerSet + 2 * count];
                        y = nodeInitialized[nextData + 2 * count];
                        fa = nodeInitialized[nextData + 2 * count + 1];

                        var localAlpha1 = (syncObjectSet[userDataHeader + count] * fs) / (Double)255 / 255;

                        // Only a non-opaque destination alpha changes: it becomes the union of
                        // both alphas, and the weight is rescaled by that union so the value stays
                        // unpremultiplied.
                        if (fa != 255)
                        {
                            Double withGap = fa / (Double)255;
                            var withVoid = withGap + localAlpha1 - withGap * localAlpha1;

                            fa = (Byte)(withVoid * (Double)255);
                            localAlpha1 /= withVoid;
                        }

                        inverseAlpha = 1 - localAlpha1;

                        y = (Byte)((y * inverseAlpha + x * localAlpha1));

                        // The value and the possibly updated alpha are stored back in pair order.
                        nodeInitialized[nextData + 2 * count] = y;
                        nodeInitialized[nextData + 2 * count + 1] = fa;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for value-plus-alpha pixels, with the value in the int's low byte
        /// and the alpha in bits 8–15.
        /// </summary>
        internal override void DisconnectForm(Byte[] nodeInitialized, int nextData, int childId, int sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            Byte multiplierAlpha;
            Byte x = (Byte)((sessionLength) & 0xFF);
            Byte y;

            Byte fa;

            Double inverseAlpha;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (containerSet[syncObjectSet + count] != 0)
                {
                    multiplierAlpha = (Byte)((sessionLength >> 8) & 0xFF);
                    multiplierAlpha /= 2;

                    if (multiplierAlpha != 0)
                    {
                        y = nodeInitialized[nextData + 2 * count];
                        fa = nodeInitialized[nextData + 2 * count + 1];

                        // Same weight as the run overload: mask × halved alpha / 65025.
                        var localAlpha1 = (containerSet[syncObjectSet + count] * multiplierAlpha) / (Double)255 / 255;

                        if (fa != 255)
                        {
                            Double withGap = fa / (Double)255;
                            var withVoid = withGap + localAlpha1 - withGap * localAlpha1;

                            fa = (Byte)(withVoid * (Double)255);
                            localAlpha1 /= withVoid;
                        }

                        inverseAlpha = 1 - localAlpha1;

                        y = (Byte)((y * inverseAlpha + x * localAlpha1));

                        nodeInitialized[nextData + 2 * count] = y;
                        nodeInitialized[nextData + 2 * count + 1] = fa;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels into three-byte R, G, B destination pixels.
        /// With no destination alpha, each channel is a plain mix by the mask-scaled weight and
        /// nothing alpha-related is written. Source and destination strides differ: 4·count versus
        /// 3·count.
        /// </summary>
        internal override void ResolveServer(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte multiplierAlpha;
            Byte r;
            Byte g;
            Byte b;
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Double inverseAlpha;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (syncObjectSet[userDataHeader + count] != 0)
                {
                    multiplierAlpha = sessionLength[containerSet + 4 * count + 3];
                    multiplierAlpha /= 2;
                    
                    if (multiplierAlpha != 0)
                    {
                        r = sessionLength[containerSet + 4 * count];
                        g = sessionLength[containerSet + 4 * count + 1];
                        b = sessionLength[containerSet + 4 * count + 2];
                        // The destination stride is three bytes, so its channels sit at 3·count,
                        // 3·count + 1 and 3·count + 2.
                        destinationRed = nodeInitialized[nextData + 3 * count];
                        destinationGreen = nodeInitialized[nextData + 3 * count + 1];
                        destinationBlue = nodeInitialized[nextData + 3 * count + 2];

                        // No alpha union or rescale here, because the destination keeps no alpha
                        // to combine with.
                        var localAlpha1 = (syncObjectSet[userDataHeader + count] * multiplierAlpha) / (Double)255 / 255;

                        inverseAlpha = 1 - localAlpha1;
                        destinationBlue = (Byte)((destinationBlue * inverseAlpha + b * localAlpha1));
                        destinationGreen = (Byte)((destinationGreen * inverseAlpha + g * localAlpha1));
                        destinationRed = (Byte)((destinationRed * inverseAlpha + r * localAlpha1));

                        nodeInitialized[nextData + 3 * count] = destinationRed;
                        nodeInitialized[nextData + 3 * count + 1] = destinationGreen;
                        nodeInitialized[nextData + 3 * count + 2] = destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for three-byte R, G, B pixels. The colour's alpha in bits 24–31 is
        /// halved and scaled by each mask byte.
        /// </summary>
        internal override void ResolveServer(Byte[] nodeInitialized, int nextData, int childId, int sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            Byte multiplierAlpha;
            Byte r = (Byte)((sessionLength >> 16) & 0xFF);
            Byte g = (Byte)((sessionLength >> 8) & 0xFF);
            Byte b = (Byte)((sessionLength) & 0xFF);
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Double inverseAlpha;

            for (Int32 count = 0; count < childId; ++count)
            {
                if (containerSet[syncObjectSet + count] != 0)
                {
                    // Reloaded and halved for each pixel; a colour alpha of 0 or 1 skips every
                    // pixel.
                    multiplierAlpha = (Byte)((sessionLength >> 24) & 0xFF);
                    multiplierAlpha /= 2;
                    if (multiplierAlpha != 0)
                    {
                        destinationRed = nodeInitialized[nextData + 3 * count];
                        destinationGreen = nodeInitialized[nextData + 3 * count + 1];
                        destinationBlue = nodeInitialized[nextData + 3 * count + 2];

                        // Weight = mask × halved colour alpha / 65025, so a full mask on a fully
                        // opaque colour gives about 0.498.
                        var localAlpha1 = (containerSet[syncObjectSet + count] * multiplierAlpha) / (Double)255 / 255;

                        inverseAlpha = 1 - localAlpha1;
                        destinationBlue = (Byte)((destinationBlue * inverseAlpha + b * localAlpha1));
                        destinationGreen = (Byte)((destinationGreen * inverseAlpha + g * localAlpha1));
                        destinationRed = (Byte)((destinationRed * inverseAlpha + r * localAlpha1));

                        nodeInitialized[nextData + 3 * count] = destinationRed;
                        nodeInitialized[nextData + 3 * count + 1] = destinationGreen;
                        nodeInitialized[nextData + 3 * count + 2] = destinationBlue;
                    }
                }
            }
        }
    }
}
