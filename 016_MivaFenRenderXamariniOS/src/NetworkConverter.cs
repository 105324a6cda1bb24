/*
 * Blends runs of pixels into a destination under a per-pixel byte mask, using integer arithmetic
 * and the premultiplied lighten rule. Each channel becomes max(Sc·Da, Dc·Sa) + Sc·(255 − Da) +
 * Dc·(255 − Sa), divided back to a byte, where Sc and Dc are colours premultiplied by their
 * alphas. Each method name has a run overload and a single packed-colour overload, in layouts of
 * ARGB ints, four-byte R, G, B, A, three-byte R, G, B, two-byte value-plus-alpha, or one byte per
 * pixel. The source alpha is scaled by the mask when the mask is below 255. A pixel is skipped
 * when the mask or the scaled alpha is zero. Destinations without alpha are treated as opaque.
 */
using System;
using System.IO.Compression;

namespace MivaFen.Render.Xamarin.iOS {
    internal class NetworkConverter : FileScope
    {
        /// <summary>
        /// Run overload for packed ARGB ints. Source pixel n is at containerSet + n, destination
        /// pixel n at nextData + n, and its mask byte at userDataHeader + n. The locals named
        /// source… hold the destination's current pixel, and those named destination… hold its
        /// premultiplied channels.
        /// </summary>
        internal override void BatchBuildLine(Int32[] nodeInitialized, Int32 nextData, Int32 childId, Int32[] sessionLength, Int32 containerSet, Byte[] syncObjectSet, Int32 userDataHeader)
        {
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;
            Byte sourceAlpha;

            Byte r;
            Byte g;
            Byte b;
            Byte m;
            Byte multiplierRed;
            Byte multiplierGreen;
            Byte multiplierBlue;

            for (var n = 0; n < childId; ++n)
            {
                // A zero mask byte skips the pixel before the source is read.
                if (syncObjectSet[userDataHeader + n] != 0)
                {
                    m = (Byte)(((sessionLength[containerSet + n] >> 24) & 0xFF));
                    r = (Byte)(((sessionLength[containerSet + n] >> 16) & 0xFF));
                    g = (Byte)(((sessionLength[containerSet + n] >> 8) & 0xFF));
                    b = (Byte)(((sessionLength[containerSet + n]) & 0xFF));

                    // A mask of 255 is skipped because (m·255 + 255) >> 8 returns m unchanged for
                    // every byte m; for example, 200 gives 51255 >> 8 = 200.
                    if (syncObjectSet[userDataHeader + n] < 255)
                    {
                        m = (Byte)((m * syncObjectSet[userDataHeader + n] + (255)) >> 8);
                    }

                    // After mask scaling, m is zero only when the source alpha was zero, since any
                    // non-zero product plus 255 shifts to at least 1.
                    if (m != 0)
                    {
                        // Source colour premultiplied by the scaled alpha, rounded via +255 and >>
                        // 8. For example, red 100 at alpha 128 gives (12800 + 255) >> 8 = 50.
                        multiplierRed = (Byte)((r * m + (255)) >> 8);
                        multiplierGreen = (Byte)((g * m + (255)) >> 8);
                        multiplierBlue = (Byte)((b * m + (255)) >> 8);

                        // The & 0xFF keeps each byte positive even when the packed int is
                        // negative.
                        sourceAlpha = (Byte)(nodeInitialized[nextData + n] >> 24 & 0xFF);
                        sourceRed = (Byte)(nodeInitialized[nextData + n] >> 16 & 0xFF);
                        sourceGreen = (Byte)(nodeInitialized[nextData + n] >> 8 & 0xFF);
                        sourceBlue = (Byte)(nodeInitialized[nextData + n] & 0xFF);

                        // The destination colour is premultiplied by its own alpha the same way,
                        // so both sides enter the blend on the same footing.
                        destinationRed = (Byte)((sourceRed * sourceAlpha + (255)) >> 8);
                        destinationGreen = (Byte)((sourceGreen * sourceAlpha + (255)) >> 8);
                        destinationBlue = (Byte)((sourceBlue * sourceAlpha + (255)) >> 8);

                        // The complements of both alphas weight the parts of each colour the other
                        // side does not cover.
                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - m);

                        // The shift applies to the whole sum because + binds tighter than >>. For
                        // example, red 50 premultiplied at alpha 128 over opaque red 200 gives
                        // max(12750, 25600) = 25600, plus 50·0, plus 200·127 = 25400, plus 255;
                        // 51255 >> 8 = 200, so the lighter destination wins.
                        sourceRed = (Byte)(System.Math.Max(multiplierRed * sourceAlpha, destinationRed * m) + multiplierRed * destinationInvertAlpha + destinationRed * multiplierInvertAlpha + (255) >> 8);
                        sourceGreen = (Byte)(System.Math.Max(multiplierGreen * sourceAlpha, destinationGreen * m) + multiplierGreen * destinationInvertAlpha + destinationGreen * multiplierInvertAlpha + (255) >> 8);
                        sourceBlue = (Byte)(System.Math.Max(multiplierBlue * sourceAlpha, destinationBlue * m) + multiplierBlue * destinationInvertAlpha + destinationBlue * multiplierInvertAlpha + (255) >> 8);
                        // The result alpha is Sa + Da − Sa·Da/255. For example, 128 and 100 give
                        // 128 + 100 − ((12800 + 255) >> 8) = 228 − 50 = 178.
                        sourceAlpha = (Byte)((m + sourceAlpha - ((m * sourceAlpha + (255)) >> 8)));
                       
                        // Repacked as A, R, G, B; an alpha of 128 or more sets the sign bit of the
                        // int.
                        nodeInitialized[nextData + n] = (sourceAlpha << 24) + (sourceRed << 16) + (sourceGreen << 8) + sourceBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for packed ARGB ints. The colour's R, G and B bytes are unpacked
        /// once, before the loop, because they never change.
        /// </summary>
        internal override void BatchBuildLine(Int32[] nodeInitialized, Int32 nextData, Int32 childId, Int32 sessionLength, Byte[] containerSet, Int32 syncObjectSet)
        {
                Byte destinationRed;
                Byte destinationGreen;
                Byte destinationBlue;

                Byte sourceRed;
                Byte sourceGreen;
                Byte sourceBlue;
                Byte sourceAlpha;

                Byte multiplierAlpha;
                Byte r = (Byte)(((sessionLength >> 16) & 0xFF));
                Byte g = (Byte)(((sessionLength >> 8) & 0xFF));
                Byte b = (Byte)(((sessionLength) & 0xFF));
                Byte multiplierRed;
                Byte multiplierGreen;
                Byte multiplierBlue;

            for (var n = 0; n < childId; ++n)
            {
                if (containerSet[syncObjectSet + n] != 0)
                {
                    // The alpha is reread from the colour for each pixel because the mask scaling
                    // just below overwrites it.
                    multiplierAlpha = (Byte)(((sessionLength >> 24) & 0xFF));
                    if (containerSet[syncObjectSet + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * containerSet[syncObjectSet + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        // The colour is premultiplied by the per-pixel alpha, so this repeats for
                        // every pixel even though R, G and B are fixed.
                        multiplierRed = (Byte)((r * multiplierAlpha + (255)) >> 8);
                        multiplierGreen = (Byte)((g * multiplierAlpha + (255)) >> 8);
                        multiplierBlue = (Byte)((b * multiplierAlpha + (255)) >> 8);

                        sourceAlpha = (Byte)(nodeInitialized[nextData + n] >> 24 & 0xFF);
                        sourceRed = (Byte)(nodeInitialized[nextData + n] >> 16 & 0xFF);
                        sourceGreen = (Byte)(nodeInitialized[nextData + n] >> 8 & 0xFF);
                        sourceBlue = (Byte)(nodeInitialized[nextData + n] & 0xFF);

                        destinationRed = (Byte)((sourceRed * sourceAlpha + (255)) >> 8);
                        destinationGreen = (Byte)((sourceGreen * sourceAlpha + (255)) >> 8);
                        destinationBlue = (Byte)((sourceBlue * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        // Same lighten sum as the run overload, shifted down as a whole.
                        sourceRed = (Byte)(System.Math.Max(multiplierRed * sourceAlpha, destinationRed * multiplierAlpha) + multiplierRed * destinationInvertAlpha + destinationRed * multiplierInvertAlpha + (255) >> 8);
                        sourceGreen = (Byte)(System.Math.Max(multiplierGreen * sourceAlpha, destinationGreen * multiplierAlpha) + multiplierGreen * destinationInvertAlpha + destinationGreen * multiplierInvertAlpha + (255) >> 8);
                        sourceBlue = (Byte)(System.Math.Max(multiplierBlue * sourceAlpha, destinationBlue * multiplierAlpha) + multiplierBlue * destinationInvertAlpha + destinationBlue * multiplierInvertAlpha + (255) >> 8);
                        // Combined alpha Sa + Da − Sa·Da/255, as in the run overload.
                        sourceAlpha = (Byte)((multiplierAlpha + sourceAlpha - ((multiplierAlpha * sourceAlpha + (255)) >> 8)));

                        nodeInitialized[nextData + n] = (sourceAlpha << 24) + (sourceRed << 16) + (sourceGreen << 8) + sourceBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Run overload for four-byte R, G, B, A pixels at offset + 4·n in both source and
        /// destination, with one mask byte per pixel. The blend steps match the packed-int
        /// overload.
        /// </summary>
        internal override void BatchBuildLine(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;
            Byte sourceAlpha;
            
            Byte r;
            Byte g;
            Byte b;
            Byte m;
            Byte multiplierRed;
            Byte multiplierGreen;
            Byte multiplierBlue;

            for (var n = 0; n < childId; ++n)
            {
                if (syncObjectSet[userDataHeader + n] != 0)
                {
                    r = sessionLength[containerSet + 4 * n];
                    g = sessionLength[containerSet + 4 * n + 1];
                    b = sessionLength[containerSet + 4 * n + 2];
                    m = sessionLength[containerSet + 4 * n + 3];

                    // Skipped at 255 because that scaling would return the alpha unchanged.
                    if (syncObjectSet[userDataHeader + n] < 255)
                    {
                        m = (Byte)((m * syncObjectSet[userDataHeader + n] + (255)) >> 8);
                    }

                    if (m != 0)
                    {
                        multiplierRed = (Byte)((r * m + (255)) >> 8);
                        multiplierGreen = (Byte)((g * m + (255)) >> 8);
                        multiplierBlue = (Byte)((b * m + (255)) >> 8);

                        // Current destination bytes, read in R, G, B, A order.
                        sourceRed = nodeInitialized[nextData + 4 * n];
                        sourceGreen = nodeInitialized[nextData + 4 * n + 1];
                        sourceBlue = nodeInitialized[nextData + 4 * n + 2];
                        sourceAlpha = nodeInitialized[nextData + 4 * n + 3];

                        destinationRed = (Byte)((sourceRed * sourceAlpha + (255)) >> 8);
                        destinationGreen = (Byte)((sourceGreen * sourceAlpha + (255)) >> 8);
                        destinationBlue = (Byte)((sourceBlue * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - m);

                        sourceRed = (Byte)(System.Math.Max(multiplierRed * sourceAlpha, destinationRed * m) + multiplierRed * destinationInvertAlpha + destinationRed * multiplierInvertAlpha + (255) >> 8);
                        sourceGreen = (Byte)(System.Math.Max(multiplierGreen * sourceAlpha, destinationGreen * m) + multiplierGreen * destinationInvertAlpha + destinationGreen * multiplierInvertAlpha + (255) >> 8);
                        sourceBlue = (Byte)(System.Math.Max(multiplierBlue * sourceAlpha, destinationBlue * m) + multiplierBlue * destinationInvertAlpha + destinationBlue * multiplierInvertAlpha + (255) >> 8);
                        sourceAlpha = (Byte)((m + sourceAlpha - ((m * sourceAlpha + (255)) >> 8)));

                        // Written back in the order they were read: the three blended channels,
                        // then the combined alpha.
                        nodeInitialized[nextData + 4 * n] = sourceRed;
                        nodeInitialized[nextData + 4 * n+ 1] = sourceGreen;
                        nodeInitialized[nextData + 4 * n  + 2] = sourceBlue;
                        nodeInitialized[nextData + 4 * n  + 3] = sourceAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for four-byte R, G, B, A pixels; the colour arrives as a packed
        /// ARGB int.
        /// </summary>
        internal override void BatchBuildLine(Byte[] nodeInitialized, int nextData, int childId, Int32 sessionLength, Byte[] containerSet, int syncObjectSet)
        {
                Byte destinationRed;
                Byte destinationGreen;
                Byte destinationBlue;

                Byte sourceRed;
                Byte sourceGreen;
                Byte sourceBlue;
                Byte sourceAlpha;

                Byte multiplierAlpha;
                Byte r = (Byte)(((sessionLength >> 16) & 0xFF));
                Byte g = (Byte)(((sessionLength >> 8) & 0xFF));
                Byte b = (Byte)(((sessionLength) & 0xFF));
                Byte multiplierRed;
                Byte multiplierGreen;
                Byte multiplierBlue;

            for (var n = 0; n < childId; ++n)
            {
                if (containerSet[syncObjectSet + n] != 0)
                {
                    // Reread for each pixel because the mask scaling overwrites it.
                    multiplierAlpha = (Byte)(((sessionLength >> 24) & 0xFF));
                    if (containerSet[syncObjectSet + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * containerSet[syncObjectSet + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        multiplierRed = (Byte)((r * multiplierAlpha + (255)) >> 8);
                        multiplierGreen = (Byte)((g * multiplierAlpha + (255)) >> 8);
                        multiplierBlue = (Byte)((b * multiplierAlpha + (255)) >> 8);

                        sourceRed = nodeInitialized[nextData + 4 * n];
                        sourceGreen = nodeInitialized[nextData + 4 * n + 1];
                        sourceBlue = nodeInitialized[nextData + 4 * n + 2];
                        sourceAlpha = nodeInitialized[nextData + 4 * n + 3];

                        destinationRed = (Byte)((sourceRed * sourceAlpha + (255)) >> 8);
                        destinationGreen = (Byte)((sourceGreen * sourceAlpha + (255)) >> 8);
                        destinationBlue = (Byte)((sourceBlue * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        sourceRed = (Byte)(System.Math.Max(multiplierRed * sourceAlpha, destinationRed * multiplierAlpha) + multiplierRed * destinationInvertAlpha + destinationRed * multiplierInvertAlpha + (255) >> 8);
                        sourceGreen = (Byte)(System.Math.Max(multiplierGreen * sourceAlpha, destinationGreen * multiplierAlpha) + multiplierGreen * destinationInvertAlpha + destinationGreen * multiplierInvertAlpha + (255) >> 8);
                        sourceBlue = (Byte)(System.Math.Max(multiplierBlue * sourceAlpha, destinationBlue * multiplierAlpha) + multiplierBlue * destinationInvertAlpha + destinationBlue * multiplierInvertAlpha + (255) >> 8);
                        sourceAlpha = (Byte)((multiplierAlpha + sourceAlpha - ((multiplierAlpha * sourceAlpha + (255)) >> 8)));

                        // Stored in R, G, B, A order, matching how the destination was read.
                        nodeInitialized[nextData + 4 * n] = sourceRed;
                        nodeInitialized[nextData + 4 * n + 1] = sourceGreen;
                        nodeInitialized[nextData + 4 * n + 2] = sourceBlue;
                        nodeInitialized[nextData + 4 * n + 3] = sourceAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels into three-byte R, G, B destination pixels.
        /// These carry no alpha and are treated as opaque through the constant alpha of 255.
        /// </summary>
        internal override void ResolveServer(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            const Byte sourceAlpha = 255;
            
            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;

            Byte r;
            Byte g;
            Byte b;
            Byte m;
            Byte multiplierRed;
            Byte multiplierGreen;
            Byte multiplierBlue;

            for (var n = 0; n < childId; ++n)
            {
                if (syncObjectSet[userDataHeader + n] != 0)
                {
                    r = sessionLength[containerSet + 4 * n];
                    g = sessionLength[containerSet + 4 * n + 1];
                    b = sessionLength[containerSet + 4 * n + 2];
                    m = sessionLength[containerSet + 4 * n + 3];

                    if (syncObjectSet[userDataHeader + n] < 255)
                    {
                        m = (Byte)((m * syncObjectSet[userDataHeader + n] + (255)) >> 8);
                    }

                    if (m != 0)
                    {
                        multiplierRed = (Byte)((r * m + (255)) >> 8);
                        multiplierGreen = (Byte)((g * m + (255)) >> 8);
                        multiplierBlue = (Byte)((b * m + (255)) >> 8);

                        sourceRed = nodeInitialized[nextData + 3 * n];
                        sourceGreen = nodeInitialized[nextData + 3 * n + 1];
                        sourceBlue = nodeInitialized[nextData + 3 * n + 2];

                        // Premultiplying by 255 this way returns the channel unchanged for every
                        // byte, since 255·(x + 1) >> 8 = x; for example, 200 gives 51255 >> 8 =
                        // 200.
                        destinationRed = (Byte)((sourceRed * sourceAlpha + (255)) >> 8);
                        destinationGreen = (Byte)((sourceGreen * sourceAlpha + (255)) >> 8);
                        destinationBlue = (Byte)((sourceBlue * sourceAlpha + (255)) >> 8);

                        // Always zero, which drops the Sc·(255 − Da) term, so the result reduces
                        // to max(Sc·255, Dc·Sa) + Dc·(255 − Sa).
                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - m);

                        // Results go straight into the three destination bytes; no alpha is
                        // computed because the destination has none.
                        destinationRed = (Byte)(System.Math.Max(multiplierRed * sourceAlpha, destinationRed * m) + multiplierRed * destinationInvertAlpha + destinationRed * multiplierInvertAlpha + (255) >> 8);
                        destinationGreen = (Byte)(System.Math.Max(multiplierGreen * sourceAlpha, destinationGreen * m) + multiplierGreen * destinationInvertAlpha + destinationGreen * multiplierInvertAlpha + (255) >> 8);
                        destinationBlue = (Byte)(System.Math.Max(multiplierBlue * sourceAlpha, destinationBlue * m) + multiplierBlue * destinationInvertAlpha + destinationBlue * multiplierInvertAlpha + (255) >> 8);

                        nodeInitialized[nextData + 3 * n] = destinationRed;
                        nodeInitialized[nextData + 3 * n + 1] = destinationGreen;
                        nodeInitialized[nextData + 3 * n + 2] = destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for three-byte R, G, B pixels. The colour's alpha byte is reloaded
        /// for each pixel because mask scaling overwrites it.
        /// </summary>
        internal override void ResolveServer(Byte[] nodeInitialized, int nextData, int childId, Int32 sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            const Byte sourceAlpha = 255;

            Byte destinationRed;
            Byte destinationGreen;
            Byte destinationBlue;

            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;

            Byte multiplierAlpha;
            Byte r = (Byte)(((sessionLength >> 16) & 0xFF));
            Byte g = (Byte)(((sessionLength >> 8) & 0xFF));
            Byte b = (Byte)(((sessionLength) & 0xFF));
            Byte multiplierRed;
            Byte multiplierGreen;
            Byte multiplierBlue;

            for (var n = 0; n < childId; ++n)
            {
                if (containerSet[syncObjectSet + n] != 0)
                {
                    multiplierAlpha = (Byte)(((sessionLength >> 24) & 0xFF));

                    if (containerSet[syncObjectSet + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * containerSet[syncObjectSet + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        multiplierRed = (Byte)((r * multiplierAlpha + (255)) >> 8);
                        multiplierGreen = (Byte)((g * multiplierAlpha + (255)) >> 8);
                        multiplierBlue = (Byte)((b * multiplierAlpha + (255)) >> 8);

                        sourceRed = nodeInitialized[nextData + 3 * n];
                        sourceGreen = nodeInitialized[nextData + 3 * n + 1];
                        sourceBlue = nodeInitialized[nextData + 3 * n + 2];

                        // With the constant alpha of 255, these premultiplies leave the
                        // destination channels as they were.
                        destinationRed = (Byte)((sourceRed * sourceAlpha + (255)) >> 8);
                        destinationGreen = (Byte)((sourceGreen * sourceAlpha + (255)) >> 8);
                        destinationBlue = (Byte)((sourceBlue * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        destinationRed = (Byte)(System.Math.Max(multiplierRed * sourceAlpha, destinationRed * multiplierAlpha) + multiplierRed * destinationInvertAlpha + destinationRed * multiplierInvertAlpha + (255) >> 8);
                        destinationGreen = (Byte)(System.Math.Max(multiplierGreen * sourceAlpha, destinationGreen * multiplierAlpha) + multiplierGreen * destinationInvertAlpha + destinationGreen * multiplierInvertAlpha + (255) >> 8);
                        destinationBlue = (Byte)(System.Math.Max(multiplierBlue * sourceAlpha, destinationBlue * multiplierAlpha) + multiplierBlue * destinationInvertAlpha + destinationBlue * multiplierInvertAlpha + (255) >> 8);

                        nodeInitialized[nextData + 3 * n] = destinationRed;
                        nodeInitialized[nextData + 3 * n + 1] = destinationGreen;
                        nodeInitialized[nextData + 3 * n + 2] = destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte value-plus-alpha source pixels into one-byte destination values, which
        /// are treated as opaque through the constant alpha of 255. Only the value is updated.
        /// </summary>
        internal override void NavigateProcess(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            const Byte sourceAlpha = 255;
            Byte destinationAlpha;
            Byte m;
            Byte multiplierAlpha;

            for (var n = 0; n < childId; ++n)
            {
                if (syncObjectSet[userDataHeader + n] != 0)
                {
                    m = sessionLength[containerSet + 2 * n];
                    multiplierAlpha = sessionLength[containerSet + 2 * n + 1];

                    // As in the colour overloads, a mask of 255 leaves the alpha unchanged, so the
                    // scaling is skipped.
                    if (syncObjectSet[userDataHeader + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * syncObjectSet[userDataHeader + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        // The source value is premultiplied by its mask-scaled alpha. The
                        // destination premultiply below leaves the value as it was because its
                        // alpha is 255.
                        Byte localColor2 = (Byte)((m * multiplierAlpha + (255)) >> 8);
                        destinationAlpha = nodeInitialized[nextData + n];
                        Byte localColor1 = (Byte)((destinationAlpha * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        // With destination alpha 255, this is max(Sc·255, Dc·Sa) + Dc·(255 − Sa),
                        // shifted down. For example, value 255 at alpha 255 over 40 gives
                        // max(65025, 10200) + 0 + 255 = 65280 >> 8 = 255.
                        destinationAlpha = (Byte)(System.Math.Max(localColor2 * sourceAlpha, localColor1 * multiplierAlpha) + localColor2 * destinationInvertAlpha + localColor1 * multiplierInvertAlpha + (255) >> 8);

                        nodeInitialized[nextData + n] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for one-byte pixels: the value is the int's low byte and its alpha
        /// is bits 8–15.
        /// </summary>
        internal override void NavigateProcess(Byte[] nodeInitialized, int nextData, int childId, Int32 sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            const Byte sourceAlpha = 255;
            Byte destinationAlpha;
            Byte multiplierAlpha;
            Byte m = (Byte)(((sessionLength) & 0xFF));

            for (var n = 0; n < childId; ++n)
            {
                if (containerSet[syncObjectSet + n] != 0)
                {
                    // Reread for each pixel because the mask scaling overwrites it.
                    multiplierAlpha = (Byte)(((sessionLength >> 8) & 0xFF));

                    if (containerSet[syncObjectSet + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * containerSet[syncObjectSet + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        Byte localColor2 = (Byte)((m * multiplierAlpha + (255)) >> 8);

                        destinationAlpha = nodeInitialized[nextData + n];

                        Byte localColor1 = (Byte)((destinationAlpha * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        destinationAlpha = (Byte)(System.Math.Max(localColor2 * sourceAlpha, localColor1 * multiplierAlpha) + localColor2 * destinationInvertAlpha + localColor1 * multiplierInvertAlpha + (255) >> 8);

                        nodeInitialized[nextData + n] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte value-plus-alpha source pixels into two-byte value-plus-alpha
        /// destination pixels. Here the local named destinationRed carries the destination value,
        /// and sourceAlpha carries the destination alpha.
        /// </summary>
        internal override void DisconnectForm(Byte[] nodeInitialized, int nextData, int childId, Byte[] sessionLength, int containerSet, Byte[] syncObjectSet, int userDataHeader)
        {
            Byte destinationRed;

            Byte sourceAlpha;
            Byte m;
            Byte multiplierAlpha;

            for (var n = 0; n < childId; ++n)
            {
                if (syncObjectSet[userDataHeader + n] != 0)
                {
                    m = sessionLength[containerSet + 2 * n];
                    multiplierAlpha = sessionLength[containerSet + 2 * n + 1];

                    if (syncObjectSet[userDataHeader + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * syncObjectSet[userDataHeader + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        // Source value premultiplied by its mask-scaled alpha.
                        Byte localColor2 = (Byte)((m * multiplierAlpha + (255)) >> 8);
                        destinationRed = nodeInitialized[nextData + 2 * n];
                        sourceAlpha = nodeInitialized[nextData + 2 * n + 1];
                        // Destination value premultiplied by the destination's own alpha, read
                        // from the second byte of the pair.
                        Byte localColor1 = (Byte)((destinationRed * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        destinationRed = (Byte)(System.Math.Max(localColor2 * sourceAlpha, localColor1 * multiplierAlpha) + localColor2 * destinationInvertAlpha + localColor1 * multiplierInvertAlpha + (255) >> 8);
                        // The destination alpha becomes Sa + Da − Sa·Da/255, as in the colour
                        // overloads.
                        sourceAlpha = (Byte)((multiplierAlpha + sourceAlpha - ((multiplierAlpha * sourceAlpha + (255)) >> 8)));

                        // Value and alpha are stored back in pair order.
                        nodeInitialized[nextData + 2 * n] = destinationRed;
                        nodeInitialized[nextData + 2 * n + 1] = sourceAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload for value-plus-alpha pixels: the value comes from the int's low
        /// byte and the alpha from bits 8–15.
        /// </summary>
        internal override void DisconnectForm(Byte[] nodeInitialized, int nextData, int childId, Int32 sessionLength, Byte[] containerSet, int syncObjectSet)
        {
            Byte destinationRed;

            Byte sourceAlpha;
            Byte multiplierAlpha;
            Byte m = (Byte)(((sessionLength) & 0xFF));

            for (var n = 0; n < childId; ++n)
            {
                if (containerSet[syncObjectSet + n] != 0)
                {
                    // Reread for each pixel because the mask scaling overwrites it.
                    multiplierAlpha = (Byte)(((sessionLength >> 8) & 0xFF));
                    if (containerSet[syncObjectSet + n] < 255)
                    {
                        multiplierAlpha = (Byte)((multiplierAlpha * containerSet[syncObjectSet + n] + (255)) >> 8);
                    }

                    if (multiplierAlpha != 0)
                    {
                        Byte localColor2 = (Byte)((m * multiplierAlpha + (255)) >> 8);
                        destinationRed = nodeInitialized[nextData + 2 * n];
                        sourceAlpha = nodeInitialized[nextData + 2 * n + 1];
                        Byte localColor1 = (Byte)((destinationRed * sourceAlpha + (255)) >> 8);

                        Int32 destinationInvertAlpha = (255 - sourceAlpha);

                        Int32 multiplierInvertAlpha = (255 - multiplierAlpha);

                        // Same lighten sum as the run overload, using the destination's own alpha
                        // for both complement terms.
                        destinationRed = (Byte)(System.Math.Max(localColor2 * sourceAlpha, localColor1 * multiplierAlpha) + localColor2 * destinationInvertAlpha + localColor1 * multiplierInvertAlpha + (255) >> 8);
                        sourceAlpha = (Byte)((multiplierAlpha + sourceAlpha - ((multiplierAlpha * sourceAlpha + (255)) >> 8)));

                        nodeInitialized[nextData + 2 * n] = destinationRed;
                        nodeInitialized[nextData + 2 * n + 1] = sourceAlpha;
                    }
                }
            }
        }
    }
}
