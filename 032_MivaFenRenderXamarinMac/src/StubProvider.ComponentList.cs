/*
 * Blends runs of pixels into a destination buffer in place, using an overlay-style rule on
 * premultiplied values. For each colour channel, the rule uses a doubled multiply when the
 * destination channel is below half its alpha and a screen form otherwise. Every method walks
 * currentCategory pixels and reads one coverage byte per pixel from a mask array. It skips pixels
 * whose coverage, or whose source alpha after coverage, is zero. Overloads differ only in pixel
 * layout: packed ARGB Int32, four-byte RGBA, three-byte opaque RGB, or one-byte gray destinations.
 * Each layout is fed either by a per-pixel source array or by one packed colour repeated across
 * the run; the methods use only their arguments and locals.
 */
using System;


using AppKit;
using CoreAnimation;
using CoreGraphics;
using CoreImage;
using Foundation;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Overrides the StubLoader scanline methods with the overlay rule and adds no fields of its
    /// own, so each call depends only on the arrays and offsets passed in.
    /// </summary>
    internal class ComponentList : StubLoader
    {
        public ComponentList() : base()
        {
        }

        /// <summary>
        /// Packed ARGB destination and source arrays: pixel i is addressInstance[queryHeader + i],
        /// its source is urlHandle[lockHeader + i] and its coverage byte is parentManager[logHandle
        /// + i]. Offsets count whole pixels, so every index must stay inside its array for all i
        /// below currentCategory; a count of zero or less writes nothing.
        /// </summary>
        internal override void GeneratePlugin( Int32[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            // unchecked makes each (Byte) cast keep only the low eight bits of its int, so the
            // casts cannot throw even in a build with overflow checking switched on.
            unchecked
            {
                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    // A coverage byte of 0 leaves the destination pixel untouched, and the source
                    // pixel is not even read.
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        // Alpha sits in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7.
                        // The & 0xff is needed because >> on a negative Int32 (any alpha of 128 or
                        // more) fills the high bits with ones.
                        Byte srcAlpha = (Byte)((urlHandle[lockHeader + elementHandle] >> 24) & 0xff);
                        Byte srcRed = (Byte)((urlHandle[lockHeader + elementHandle] >> 16) & 0xff);
                        Byte srcGreen = (Byte)((urlHandle[lockHeader + elementHandle] >> 8) & 0xff);
                        Byte srcBlue = (Byte)(urlHandle[lockHeader + elementHandle] & 0xff);

                        // Full coverage skips the scaling so alpha stays exact. Otherwise (a*c +
                        // 255) >> 8 approximates a*c/255; for example, a = 200 and c = 128 give
                        // 25855 >> 8 = 100.
                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        // A zero alpha, whether stored in the pixel or produced by rounding after
                        // coverage, leaves the destination unchanged and skips all the arithmetic
                        // below.
                        if (srcAlpha != 0)
                        {
                            // Premultiplying uses the same rounding. A factor of 255 returns the
                            // channel exactly, since (x*255 + 255) >> 8 = x, and a factor of 0
                            // returns 0. Red 200 at alpha 128 becomes 100.
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            // The destination is unpacked with the same bit layout as the source
                            // and then multiplied by its own alpha, because the formula below
                            // mixes premultiplied source and destination terms.
                            Byte dstAlpha = (Byte)((addressInstance[queryHeader + elementHandle] >> 24) & 0xff);
                            Byte dstRed = (Byte)((addressInstance[queryHeader + elementHandle] >> 16) & 0xff);
                            Byte dstGreen = (Byte)((addressInstance[queryHeader + elementHandle] >> 8) & 0xff);
                            Byte dstBlue = (Byte)(addressInstance[queryHeader + elementHandle] & 0xff);

                            Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                            Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            // 2*Cd < ad tests the premultiplied channel against the destination
                            // alpha, which matches testing the unpremultiplied channel against
                            // half of full scale. The dark branch is 2*Cs*Cd plus the uncovered
                            // terms. The light branch is Cs*(1+ad) + Cd*(1+as) - 2*Cs*Cd - as*ad,
                            // the premultiplied screen form. The +255 rounds it.
                            dstRed = (Byte)((2 * dstRedPm < dstAlpha ? ((2 * srcRedPm) * dstRedPm + srcRedPm * (255 - dstAlpha) + dstRedPm * (255 - srcAlpha)) :
                                (srcRedPm * (255 + dstAlpha) + dstRedPm * (255 + srcAlpha) - 2 * dstRedPm * srcRedPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            // Green and blue repeat the red formula channel by channel. With both
                            // pixels opaque, destination 100 takes the dark branch: a source of
                            // 200 gives 2*200*100 = 40000, and 40000 >> 8 = 156. Destination 200
                            // takes the light branch: a source of 100 gives 51000 + 102000 - 40000
                            // - 65025 + 255 = 48230, and 48230 >> 8 = 188.
                            dstGreen = (Byte)((2 * dstGreenPm < dstAlpha ? ((2 * srcGreenPm) * dstGreenPm + srcGreenPm * (255 - dstAlpha) + dstGreenPm * (255 - srcAlpha)) :
                                (srcGreenPm * (255 + dstAlpha) + dstGreenPm * (255 + srcAlpha) - 2 * dstGreenPm * srcGreenPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            // With a fully transparent destination, 2*0 < 0 is false, so the light
                            // branch runs. Every destination term drops out, leaving (Spm*255 +
                            // 255) >> 8 = Spm, the premultiplied source channel.
                            dstBlue = (Byte)((2 * dstBluePm < dstAlpha ? ((2 * srcBluePm) * dstBluePm + srcBluePm * (255 - dstAlpha) + dstBluePm * (255 - srcAlpha)) :
                                (srcBluePm * (255 + dstAlpha) + dstBluePm * (255 + srcAlpha) - 2 * dstBluePm * srcBluePm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            // Result alpha is the union as + ad - as*ad/255; for example, 128 over
                            // 128 gives 128 + 128 - 64 = 192. It must be computed after the three
                            // colour lines, because they still read the old dstAlpha.
                            dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                            // The result is repacked in the same ARGB bit order that the reads
                            // used; alpha << 24 sets the sign bit for alphas of 128 or more. The
                            // colour bytes are stored as the premultiplied arithmetic produced
                            // them, with no division by the new alpha.
                            addressInstance[queryHeader + elementHandle] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overload uses the same overlay over a packed ARGB destination, but the source is
        /// the single packed colour urlHandle, applied to every pixel. The mask is lockHeader,
        /// starting at index parentManager, one byte per pixel.
        /// </summary>
        internal override void GeneratePlugin( Int32[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        // srcAlpha is taken again from urlHandle on every covered pixel, because
                        // the coverage step below overwrites it with a per-pixel value.
                        Byte srcAlpha = (Byte)((urlHandle >> 24) & 0xff);
                        Byte srcRed = (Byte)((urlHandle >> 16) & 0xff);
                        Byte srcGreen = (Byte)((urlHandle >> 8) & 0xff);
                        Byte srcBlue = (Byte)(urlHandle & 0xff);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            // Partial coverage shrinks only the alpha; the colour bytes are
                            // premultiplied later by this reduced alpha, so coverage reaches them
                            // through that single multiplication.
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            // The destination read and premultiplication match the array overload
                            // above, so both overloads give identical results for the same colour
                            // and coverage.
                            Byte dstAlpha = (Byte)((addressInstance[queryHeader + elementHandle] >> 24) & 0xff);
                            Byte dstRed = (Byte)((addressInstance[queryHeader + elementHandle] >> 16) & 0xff);
                            Byte dstGreen = (Byte)((addressInstance[queryHeader + elementHandle] >> 8) & 0xff);
                            Byte dstBlue = (Byte)(addressInstance[queryHeader + elementHandle] & 0xff);

                            Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                            Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            dstRed = (Byte)((2 * dstRedPm < dstAlpha ? ((2 * srcRedPm) * dstRedPm + srcRedPm * (255 - dstAlpha) + dstRedPm * (255 - srcAlpha)) :
                                (srcRedPm * (255 + dstAlpha) + dstRedPm * (255 + srcAlpha) - 2 * dstRedPm * srcRedPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            dstGreen = (Byte)((2 * dstGreenPm < dstAlpha ? ((2 * srcGreenPm) * dstGreenPm + srcGreenPm * (255 - dstAlpha) + dstGreenPm * (255 - srcAlpha)) :
                                (srcGreenPm * (255 + dstAlpha) + dstGreenPm * (255 + srcAlpha) - 2 * dstGreenPm * srcGreenPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            dstBlue = (Byte)((2 * dstBluePm < dstAlpha ? ((2 * srcBluePm) * dstBluePm + srcBluePm * (255 - dstAlpha) + dstBluePm * (255 - srcAlpha)) :
                                (srcBluePm * (255 + dstAlpha) + dstBluePm * (255 + srcAlpha) - 2 * dstBluePm * srcBluePm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            // As above, the alpha union comes last because the colour formula
                            // needs the old destination alpha.
                            dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                            addressInstance[queryHeader + elementHandle] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels in R, G, B, A byte order for both destination and source. Pixel i
        /// starts at queryHeader + 4*i and lockHeader + 4*i, so those offsets are byte offsets,
        /// while the mask index logHandle + i steps one byte per pixel.
        /// </summary>
        internal override void GeneratePlugin( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Byte[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            unchecked
            {
                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        Byte srcRed = urlHandle[lockHeader + 4 * (elementHandle) + 0];
                        Byte srcGreen = urlHandle[lockHeader + 4 * (elementHandle) + 1];
                        Byte srcBlue = urlHandle[lockHeader + 4 * (elementHandle) + 2];
                        Byte srcAlpha = urlHandle[lockHeader + 4 * (elementHandle) + 3];

                        // Coverage scaling here matches the packed overloads, (a*c + 255) >> 8, so
                        // the same pixel blends the same way in either storage format.
                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            // All four destination bytes are read before any is overwritten, since
                            // the formula for each channel uses the original dstAlpha.
                            Byte dstRed = addressInstance[queryHeader + 4 * (elementHandle) + 0];
                            Byte dstGreen = addressInstance[queryHeader + 4 * (elementHandle) + 1];
                            Byte dstBlue = addressInstance[queryHeader + 4 * (elementHandle) + 2];
                            Byte dstAlpha = addressInstance[queryHeader + 4 * (elementHandle) + 3];

                            Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                            Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            // The branch test uses the premultiplied destination, as does the
                            // arithmetic.
                            dstRed = (Byte)((2 * dstRedPm < dstAlpha ? ((2 * srcRedPm) * dstRedPm + srcRedPm * (255 - dstAlpha) + dstRedPm * (255 - srcAlpha)) :
                                (srcRedPm * (255 + dstAlpha) + dstRedPm * (255 + srcAlpha) - 2 * dstRedPm * srcRedPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            dstGreen = (Byte)((2 * dstGreenPm < dstAlpha ? ((2 * srcGreenPm) * dstGreenPm + srcGreenPm * (255 - dstAlpha) + dstGreenPm * (255 - srcAlpha)) :
                                (srcGreenPm * (255 + dstAlpha) + dstGreenPm * (255 + srcAlpha) - 2 * dstGreenPm * srcGreenPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            dstBlue = (Byte)((2 * dstBluePm < dstAlpha ? ((2 * srcBluePm) * dstBluePm + srcBluePm * (255 - dstAlpha) + dstBluePm * (255 - srcAlpha)) :
                                (srcBluePm * (255 + dstAlpha) + dstBluePm * (255 + srcAlpha) - 2 * dstBluePm * srcBluePm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            // Alpha 255 on either side makes the union 255; for example, 255 + 90
                            // - ((255*90 + 255) >> 8) = 255 + 90 - 90.
                            dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                            // The bytes go back to the positions they were read from, keeping the
                            // R, G, B, A order; the stored colour is premultiplied as computed.
                            addressInstance[queryHeader + 4 * (elementHandle) + 0] = dstRed;
                            addressInstance[queryHeader + 4 * (elementHandle) + 1] = dstGreen;
                            addressInstance[queryHeader + 4 * (elementHandle) + 2] = dstBlue;
                            addressInstance[queryHeader + 4 * (elementHandle) + 3] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant for RGBA byte destinations. urlHandle is still a packed ARGB Int32,
        /// so it is unpacked by shifting rather than by byte position and then written out in R, G,
        /// B, A byte order.
        /// </summary>
        internal override void GeneratePlugin( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        // The shifts take alpha from the top byte and blue from the bottom byte,
                        // the reverse of the destination's byte order, where alpha is byte 3.
                        Byte srcAlpha = (Byte)((urlHandle >> 24) & 0xff);
                        Byte srcRed = (Byte)((urlHandle >> 16) & 0xff);
                        Byte srcGreen = (Byte)((urlHandle >> 8) & 0xff);
                        Byte srcBlue = (Byte)(urlHandle & 0xff);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            Byte dstRed = addressInstance[queryHeader + 4 * (elementHandle) + 0];
                            Byte dstGreen = addressInstance[queryHeader + 4 * (elementHandle) + 1];
                            Byte dstBlue = addressInstance[queryHeader + 4 * (elementHandle) + 2];
                            Byte dstAlpha = addressInstance[queryHeader + 4 * (elementHandle) + 3];

                            Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                            Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                            Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                            dstRed = (Byte)((2 * dstRedPm < dstAlpha ? ((2 * srcRedPm) * dstRedPm + srcRedPm * (255 - dstAlpha) + dstRedPm * (255 - srcAlpha)) :
                                (srcRedPm * (255 + dstAlpha) + dstRedPm * (255 + srcAlpha) - 2 * dstRedPm * srcRedPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            dstGreen = (Byte)((2 * dstGreenPm < dstAlpha ? ((2 * srcGreenPm) * dstGreenPm + srcGreenPm * (255 - dstAlpha) + dstGreenPm * (255 - srcAlpha)) :
                                (srcGreenPm * (255 + dstAlpha) + dstGreenPm * (255 + srcAlpha) - 2 * dstGreenPm * srcGreenPm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            dstBlue = (Byte)((2 * dstBluePm < dstAlpha ? ((2 * srcBluePm) * dstBluePm + srcBluePm * (255 - dstAlpha) + dstBluePm * (255 - srcAlpha)) :
                                (srcBluePm * (255 + dstAlpha) + dstBluePm * (255 + srcAlpha) - 2 * dstBluePm * srcBluePm - dstAlpha * srcAlpha + 255))
                                >> 8);
                            // Union alpha, worked as in the packed overloads; a covered pixel
                            // never ends with less alpha than the destination had.
                            dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                            addressInstance[queryHeader + 4 * (elementHandle) + 0] = dstRed;
                            addressInstance[queryHeader + 4 * (elementHandle) + 1] = dstGreen;
                            addressInstance[queryHeader + 4 * (elementHandle) + 2] = dstBlue;
                            addressInstance[queryHeader + 4 * (elementHandle) + 3] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination (three bytes per pixel, treated as opaque) with an RGBA source scanline.
        /// The colour bytes are premultiplied by alpha, and coverage then scales colour and alpha
        /// together.
        /// </summary>
        internal override void JoinPlugin( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Byte[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            // unchecked keeps the (Byte) casts from throwing under overflow checking; only the low
            // eight bits of each int result are kept.
            unchecked
            {
                // bottomOpacity plays the destination alpha and is fixed at 255 because a
                // three-byte pixel has no alpha byte. This makes invBottomOpacity 0, so the term
                // for an uncovered destination always vanishes.
                Byte bottomOpacity = 0xff;

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        Byte srcRed = urlHandle[lockHeader + 4 * (elementHandle) + 0];
                        Byte srcGreen = urlHandle[lockHeader + 4 * (elementHandle) + 1];
                        Byte srcBlue = urlHandle[lockHeader + 4 * (elementHandle) + 2];
                        Byte srcAlpha = urlHandle[lockHeader + 4 * (elementHandle) + 3];
                        // The colour is premultiplied before coverage is applied, so it is rounded
                        // twice. For example, red 200 at alpha 128 with coverage 128 becomes 100,
                        // then 50, and alpha becomes 64.
                        srcRed = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                        srcGreen = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                        srcBlue = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                        // Unlike the GeneratePlugin methods, partial coverage scales all four
                        // source bytes directly, since the colour is already premultiplied at this
                        // point.
                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcRed = (Byte)((srcRed * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                            srcGreen = (Byte)((srcGreen * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                            srcBlue = (Byte)((srcBlue * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        // Each premultiplied colour byte stays at most srcAlpha, because (r*a +
                        // 255) >> 8 never exceeds a for r up to 255 and coverage rounds both sides
                        // the same way. So srcAlpha - srcRed below is never negative.
                        if (srcAlpha != 0)
                        {
                            // No premultiply is needed here, since the implied destination alpha
                            // is 255 and multiplying by 255 with this rounding returns the byte
                            // unchanged.
                            Byte dstRed = addressInstance[queryHeader + 3 * (elementHandle) + 0];
                            Byte dstGreen = addressInstance[queryHeader + 3 * (elementHandle) + 1];
                            Byte dstBlue = addressInstance[queryHeader + 3 * (elementHandle) + 2];

                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Int32 alphaProduct = srcAlpha * bottomOpacity;
                            // With bottomOpacity at 255, the dark branch is 2*S*D + D*(255 - as).
                            // The light branch is as*255 - 2*(255 - D)*(as - S) + D*(255 - as),
                            // the screen form written with inverted terms. An opaque white source
                            // over D = 200 gives 65025 + 255 = 65280, and 65280 >> 8 = 255.
                            dstRed = (Byte)((2 * dstRed < bottomOpacity ? ((2 * srcRed) * dstRed + srcRed * invBottomOpacity + dstRed * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstRed) * (srcAlpha - srcRed) + srcRed * invBottomOpacity + dstRed * invSrcAlpha + 255))
                                >> 8);
                            dstGreen = (Byte)((2 * dstGreen < bottomOpacity ? ((2 * srcGreen) * dstGreen + srcGreen * invBottomOpacity + dstGreen * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invBottomOpacity + dstGreen * invSrcAlpha + 255))
                                >> 8);
                            dstBlue = (Byte)((2 * dstBlue < bottomOpacity ? ((2 * srcBlue) * dstBlue + srcBlue * invBottomOpacity + dstBlue * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invBottomOpacity + dstBlue * invSrcAlpha + 255))
                                >> 8);

                            // Only three bytes are written, so the next pixel starts three bytes
                            // on; no alpha is stored for this layout.
                            addressInstance[queryHeader + 3 * (elementHandle) + 0] = dstRed;
                            addressInstance[queryHeader + 3 * (elementHandle) + 1] = dstGreen;
                            addressInstance[queryHeader + 3 * (elementHandle) + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant of the RGB method above. The same packed ARGB colour from urlHandle
        /// is used for every pixel, and the mask starts at lockHeader[parentManager].
        /// </summary>
        internal override void JoinPlugin( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                Byte bottomOpacity = 0xff;

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        Byte srcAlpha = (Byte)((urlHandle >> 24) & 0xff);
                        Byte srcRed = (Byte)((urlHandle >> 16) & 0xff);
                        Byte srcGreen = (Byte)((urlHandle >> 8) & 0xff);
                        Byte srcBlue = (Byte)(urlHandle & 0xff);
                        // The colour is premultiplied on each covered pixel, before coverage, so
                        // the two-step rounding matches the array overload exactly.
                        srcRed = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                        srcGreen = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                        srcBlue = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            srcRed = (Byte)((srcRed * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                            srcGreen = (Byte)((srcGreen * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                            srcBlue = (Byte)((srcBlue * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte dstRed = addressInstance[queryHeader + 3 * (elementHandle) + 0];
                            Byte dstGreen = addressInstance[queryHeader + 3 * (elementHandle) + 1];
                            Byte dstBlue = addressInstance[queryHeader + 3 * (elementHandle) + 2];

                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Int32 alphaProduct = srcAlpha * bottomOpacity;
                            dstRed = (Byte)((2 * dstRed < bottomOpacity ? ((2 * srcRed) * dstRed + srcRed * invBottomOpacity + dstRed * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstRed) * (srcAlpha - srcRed) + srcRed * invBottomOpacity + dstRed * invSrcAlpha + 255))
                                >> 8);
                            dstGreen = (Byte)((2 * dstGreen < bottomOpacity ? ((2 * srcGreen) * dstGreen + srcGreen * invBottomOpacity + dstGreen * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invBottomOpacity + dstGreen * invSrcAlpha + 255))
                                >> 8);
                            dstBlue = (Byte)((2 * dstBlue < bottomOpacity ? ((2 * srcBlue) * dstBlue + srcBlue * invBottomOpacity + dstBlue * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invBottomOpacity + dstBlue * invSrcAlpha + 255))
                                >> 8);

                            addressInstance[queryHeader + 3 * (elementHandle) + 0] = dstRed;
                            addressInstance[queryHeader + 3 * (elementHandle) + 1] = dstGreen;
                            addressInstance[queryHeader + 3 * (elementHandle) + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte gray destination, with pixel i at queryHeader + i and taken as opaque, and a
        /// two-byte source of gray then alpha at lockHeader + 2*i. It runs the same single-channel
        /// overlay as the RGB method.
        /// </summary>
        internal override void DetachQueue( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Byte[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            unchecked
            {
                Byte bottomOpacity = 0xff;

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        Byte srcGray = urlHandle[lockHeader + 2 * (elementHandle) + 0];
                        Byte srcAlpha = urlHandle[lockHeader + 2 * (elementHandle) + 1];
                        // The gray is premultiplied before coverage, as in the RGB method, so
                        // coverage below scales gray and alpha together.
                        srcGray = (Byte)((srcGray * srcAlpha + 0xff) >> 8);

                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcGray = (Byte)((srcGray * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // The destination index steps one byte per pixel, while the source
                            // index steps two.
                            Byte dstGray = addressInstance[queryHeader + (elementHandle) + 0];

                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Int32 alphaProduct = srcAlpha * bottomOpacity;
                            // This is the RGB formula on one channel. A destination gray under 128
                            // takes the doubled multiply; 128 and above take the screen form,
                            // because 2*128 = 256 is not below 255.
                            dstGray = (Byte)((2 * dstGray < bottomOpacity ? ((2 * srcGray) * dstGray + srcGray * invBottomOpacity + dstGray * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstGray) * (srcAlpha - srcGray) + srcGray * invBottomOpacity + dstGray * invSrcAlpha + 255))
                                >> 8);

                            // Only the gray byte is written back; this layout stores no alpha.
                            addressInstance[queryHeader + (elementHandle) + 0] = dstGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray variant: urlHandle holds gray in bits 0-7 and alpha in bits 8-15, and its
        /// higher bits are ignored.
        /// </summary>
        internal override void DetachQueue( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                Byte bottomOpacity = 0xff;

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        // Alpha is re-read on each covered pixel because the coverage step below
                        // overwrites srcAlpha.
                        Byte srcAlpha = (Byte)((urlHandle >> 8) & 0xff);
                        Byte srcGray = (Byte)(urlHandle & 0xff);
                        // Gray is premultiplied afresh on each pixel, then scaled by coverage
                        // along with alpha, the same order as the array overload.
                        srcGray = (Byte)((srcGray * srcAlpha + 0xff) >> 8);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            srcGray = (Byte)((srcGray * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte dstGray = addressInstance[queryHeader + (elementHandle) + 0];

                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Int32 alphaProduct = srcAlpha * bottomOpacity;
                            dstGray = (Byte)((2 * dstGray < bottomOpacity ? ((2 * srcGray) * dstGray + srcGray * invBottomOpacity + dstGray * invSrcAlpha) :
                                (alphaProduct - 2 * (bottomOpacity - dstGray) * (srcAlpha - srcGray) + srcGray * invBottomOpacity + dstGray * invSrcAlpha + 255))
                                >> 8);

                            addressInstance[queryHeader + (elementHandle) + 0] = dstGray;
                        }
                    }
                }
            }
        }
    }
}
