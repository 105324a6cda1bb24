/*
 * Blends runs of pixels into a destination buffer in place with a multiply rule on premultiplied
 * values. Each channel becomes S*D + S*(255 - ad) + D*(255 - as), rounded and shifted right by 8,
 * so a dark source darkens what lies under it and the uncovered part of either side passes
 * through. Each method walks currentCategory pixels and skips those whose mask byte, or
 * coverage-scaled source alpha, is zero. Overloads cover packed ARGB Int32, four-byte RGBA,
 * three-byte opaque RGB, one-byte gray and two-byte gray-alpha destinations, each fed by a
 * per-pixel source array or by one packed colour. Destinations that store alpha receive the union
 * as + ad - as*ad/255.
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
    /// Overrides the StubLoader scanline methods with the multiply rule and adds no fields, so
    /// results depend only on the arrays, offsets and colour passed in.
    /// </summary>
    internal class MenuProvider : StubLoader
    {
        public MenuProvider() : base()
        {
        }

        /// <summary>
        /// Packed ARGB destination and source arrays: pixel i is addressInstance[queryHeader + i]
        /// and urlHandle[lockHeader + i], with coverage parentManager[logHandle + i]. All indexes
        /// must stay in range for every i below currentCategory, and a count of zero or less writes
        /// nothing.
        /// </summary>
        internal override void GeneratePlugin( Int32[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            // unchecked keeps every (Byte) cast to the low eight bits instead of throwing when
            // overflow checking is on.
            unchecked
            {
                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        // Alpha is in bits 24-31, and the & 0xff strips the ones that >> copies in
                        // from a negative Int32.
                        Byte srcAlpha = (Byte)((urlHandle[lockHeader + elementHandle] >> 24) & 0xff);
                        Byte srcRed = (Byte)((urlHandle[lockHeader + elementHandle] >> 16) & 0xff);
                        Byte srcGreen = (Byte)((urlHandle[lockHeader + elementHandle] >> 8) & 0xff);
                        Byte srcBlue = (Byte)(urlHandle[lockHeader + elementHandle] & 0xff);

                        // Full coverage leaves alpha exact. Partial coverage uses (a*c + 255) >>
                        // 8; for example, alpha 255 at coverage 128 gives 32895 >> 8 = 128.
                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        // A source alpha of zero after coverage leaves the destination pixel as it
                        // was.
                        if (srcAlpha != 0)
                        {
                            // Premultiplying with (x*a + 255) >> 8 keeps x exact at a = 255 and
                            // gives 0 at a = 0; at a = 128, a channel of 255 becomes 128.
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            Byte dstAlpha = (Byte)((addressInstance[queryHeader + elementHandle] >> 24) & 0xff);
                            Byte dstRed = (Byte)((addressInstance[queryHeader + elementHandle] >> 16) & 0xff);
                            Byte dstGreen = (Byte)((addressInstance[queryHeader + elementHandle] >> 8) & 0xff);
                            Byte dstBlue = (Byte)(addressInstance[queryHeader + elementHandle] & 0xff);

                            // A fully transparent destination gives no colour to multiply with, so
                            // the else branch copies the source instead. That branch writes the
                            // channels as read, not premultiplied, along with the coverage-scaled
                            // alpha.
                            if (dstAlpha != 0)
                            {
                                Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                                Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                                Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                                // The three terms cover the overlap (S*D), the source where the
                                // destination is uncovered, and the destination where the source
                                // is uncovered. An opaque source of 128 over an opaque destination
                                // of 200 gives 25600 + 0 + 0 + 255 = 25855, and 25855 >> 8 = 100.
                                Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                                Byte invDstAlpha = (Byte)(255 - dstAlpha);
                                dstRed = (Byte)((srcRedPm * dstRedPm + srcRedPm * invDstAlpha + dstRedPm * invSrcAlpha + 0xff) >> 8);
                                dstGreen = (Byte)((srcGreenPm * dstGreenPm + srcGreenPm * invDstAlpha + dstGreenPm * invSrcAlpha + 0xff) >> 8);
                                dstBlue = (Byte)((srcBluePm * dstBluePm + srcBluePm * invDstAlpha + dstBluePm * invSrcAlpha + 0xff) >> 8);
                                // The union alpha comes after the colour lines, which still need
                                // the old dstAlpha; for example, 128 over 128 gives 192.
                                dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }

                            // The result is repacked in the same ARGB bit order used for reading;
                            // the multiplied colour bytes are stored as computed, without division
                            // by the new alpha.
                            addressInstance[queryHeader + elementHandle] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant: urlHandle is one packed ARGB colour for the whole run, and the
        /// mask starts at lockHeader[parentManager]. The red, green and blue bytes do not change
        /// per pixel, so they are unpacked once here, before the loop.
        /// </summary>
        internal override void GeneratePlugin( Int32[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                Byte srcRed = (Byte)((urlHandle >> 16) & 0xff);
                Byte srcGreen = (Byte)((urlHandle >> 8) & 0xff);
                Byte srcBlue = (Byte)(urlHandle & 0xff);

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        // Alpha must start from the colour's own value on every pixel, because
                        // partial coverage overwrites srcAlpha.
                        Byte srcAlpha = (Byte)((urlHandle >> 24) & 0xff);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            Byte dstAlpha = (Byte)((addressInstance[queryHeader + elementHandle] >> 24) & 0xff);
                            Byte dstRed = (Byte)((addressInstance[queryHeader + elementHandle] >> 16) & 0xff);
                            Byte dstGreen = (Byte)((addressInstance[queryHeader + elementHandle] >> 8) & 0xff);
                            Byte dstBlue = (Byte)(addressInstance[queryHeader + elementHandle] & 0xff);

                            // The transparent-destination test works as in the array overload;
                            // without it, the multiply would still return the premultiplied
                            // source, not the raw bytes that the else branch stores.
                            if (dstAlpha != 0)
                            {
                                Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                                Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                                Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                                Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                                Byte invDstAlpha = (Byte)(255 - dstAlpha);
                                dstRed = (Byte)((srcRedPm * dstRedPm + srcRedPm * invDstAlpha + dstRedPm * invSrcAlpha + 0xff) >> 8);
                                dstGreen = (Byte)((srcGreenPm * dstGreenPm + srcGreenPm * invDstAlpha + dstGreenPm * invSrcAlpha + 0xff) >> 8);
                                dstBlue = (Byte)((srcBluePm * dstBluePm + srcBluePm * invDstAlpha + dstBluePm * invSrcAlpha + 0xff) >> 8);
                                dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }

                            addressInstance[queryHeader + elementHandle] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R, G, B, A pixels for both buffers. Pixel i starts at queryHeader + 4*i and
        /// lockHeader + 4*i, so these are byte offsets, while the mask index logHandle + i advances
        /// one byte per pixel.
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

                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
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

                            // As in the packed overload, a zero destination alpha selects a
                            // straight copy of the source bytes with the covered alpha.
                            if (dstAlpha != 0)
                            {
                                Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                                Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                                Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                                Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                                Byte invDstAlpha = (Byte)(255 - dstAlpha);
                                // Same multiply as the packed overload, applied to byte fields;
                                // the order of the three channel lines does not matter, since each
                                // reads only its own channel.
                                dstRed = (Byte)((srcRedPm * dstRedPm + srcRedPm * invDstAlpha + dstRedPm * invSrcAlpha + 0xff) >> 8);
                                dstGreen = (Byte)((srcGreenPm * dstGreenPm + srcGreenPm * invDstAlpha + dstGreenPm * invSrcAlpha + 0xff) >> 8);
                                dstBlue = (Byte)((srcBluePm * dstBluePm + srcBluePm * invDstAlpha + dstBluePm * invSrcAlpha + 0xff) >> 8);
                                dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }

                            // The bytes are written back in R, G, B, A order to the positions they
                            // came from.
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
        /// Solid-colour variant for RGBA byte destinations. The packed ARGB colour is split by
        /// shifts, once before the loop for the colour bytes and once per pixel for alpha, then
        /// stored in R, G, B, A byte order.
        /// </summary>
        internal override void GeneratePlugin( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                Byte srcRed = (Byte)((urlHandle >> 16) & 0xff);
                Byte srcGreen = (Byte)((urlHandle >> 8) & 0xff);
                Byte srcBlue = (Byte)(urlHandle & 0xff);

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        Byte srcAlpha = (Byte)((urlHandle >> 24) & 0xff);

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

                            if (dstAlpha != 0)
                            {
                                Byte dstRedPm = (Byte)((dstRed * dstAlpha + 0xff) >> 8);
                                Byte dstGreenPm = (Byte)((dstGreen * dstAlpha + 0xff) >> 8);
                                Byte dstBluePm = (Byte)((dstBlue * dstAlpha + 0xff) >> 8);

                                Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                                Byte invDstAlpha = (Byte)(255 - dstAlpha);
                                dstRed = (Byte)((srcRedPm * dstRedPm + srcRedPm * invDstAlpha + dstRedPm * invSrcAlpha + 0xff) >> 8);
                                dstGreen = (Byte)((srcGreenPm * dstGreenPm + srcGreenPm * invDstAlpha + dstGreenPm * invSrcAlpha + 0xff) >> 8);
                                dstBlue = (Byte)((srcBluePm * dstBluePm + srcBluePm * invDstAlpha + dstBluePm * invSrcAlpha + 0xff) >> 8);
                                dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }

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
        /// Three-byte RGB destination with no alpha byte, taken as opaque through bottomOpacity =
        /// 255. invBottomOpacity is then 0, so the S*(255 - ad) term vanishes and no alpha is
        /// computed or stored.
        /// </summary>
        internal override void JoinPlugin( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Byte[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            unchecked
            {
                Byte bottomOpacity = 0xff;

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        Byte srcRed = urlHandle[lockHeader + 4 * (elementHandle) + 0];
                        Byte srcGreen = urlHandle[lockHeader + 4 * (elementHandle) + 1];
                        Byte srcBlue = urlHandle[lockHeader + 4 * (elementHandle) + 2];
                        Byte srcAlpha = urlHandle[lockHeader + 4 * (elementHandle) + 3];

                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            // Coverage is folded into alpha before premultiplying, so the colour
                            // is rounded only once, by the covered alpha.
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcRedPm = (Byte)((srcRed * srcAlpha + 0xff) >> 8);
                            Byte srcGreenPm = (Byte)((srcGreen * srcAlpha + 0xff) >> 8);
                            Byte srcBluePm = (Byte)((srcBlue * srcAlpha + 0xff) >> 8);

                            Byte dstRed = addressInstance[queryHeader + 3 * (elementHandle) + 0];
                            Byte dstGreen = addressInstance[queryHeader + 3 * (elementHandle) + 1];
                            Byte dstBlue = addressInstance[queryHeader + 3 * (elementHandle) + 2];

                            // The blend copies keep the original destination bytes for the formula
                            // while dstRed and the others are reassigned.
                            Byte blendRed = dstRed;
                            Byte blendGreen = dstGreen;
                            Byte blendBlue = dstBlue;

                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            // A white source at alpha 128 (premultiplied to 128) over D = 200
                            // gives 25600 + 0 + 25400 + 255 = 51255, and 51255 >> 8 = 200, so
                            // multiplying by white leaves the destination unchanged.
                            dstRed = (Byte)((srcRedPm * blendRed + srcRedPm * invBottomOpacity + blendRed * invSrcAlpha + 0xff) >> 8);
                            dstGreen = (Byte)((srcGreenPm * blendGreen + srcGreenPm * invBottomOpacity + blendGreen * invSrcAlpha + 0xff) >> 8);
                            dstBlue = (Byte)((srcBluePm * blendBlue + srcBluePm * invBottomOpacity + blendBlue * invSrcAlpha + 0xff) >> 8);

                            // Only three bytes per pixel are written; the next pixel starts three
                            // bytes on.
                            addressInstance[queryHeader + 3 * (elementHandle) + 0] = dstRed;
                            addressInstance[queryHeader + 3 * (elementHandle) + 1] = dstGreen;
                            addressInstance[queryHeader + 3 * (elementHandle) + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant of the RGB method, with the packed ARGB colour in urlHandle used
        /// for every pixel and the mask starting at lockHeader[parentManager].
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
                        // The colour is unpacked on each covered pixel, and alpha is then scaled
                        // by that pixel's coverage before premultiplying.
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

                            Byte dstRed = addressInstance[queryHeader + 3 * (elementHandle) + 0];
                            Byte dstGreen = addressInstance[queryHeader + 3 * (elementHandle) + 1];
                            Byte dstBlue = addressInstance[queryHeader + 3 * (elementHandle) + 2];

                            Byte blendRed = dstRed;
                            Byte blendGreen = dstGreen;
                            Byte blendBlue = dstBlue;

                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            dstRed = (Byte)((srcRedPm * blendRed + srcRedPm * invBottomOpacity + blendRed * invSrcAlpha + 0xff) >> 8);
                            dstGreen = (Byte)((srcGreenPm * blendGreen + srcGreenPm * invBottomOpacity + blendGreen * invSrcAlpha + 0xff) >> 8);
                            dstBlue = (Byte)((srcBluePm * blendBlue + srcBluePm * invBottomOpacity + blendBlue * invSrcAlpha + 0xff) >> 8);

                            addressInstance[queryHeader + 3 * (elementHandle) + 0] = dstRed;
                            addressInstance[queryHeader + 3 * (elementHandle) + 1] = dstGreen;
                            addressInstance[queryHeader + 3 * (elementHandle) + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte gray destination, taken as opaque, with a two-byte source of gray then alpha at
        /// lockHeader + 2*i. The mask index advances one byte per pixel, as does the destination
        /// index.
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

                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // Gray is premultiplied by the covered alpha, as colour is in the RGB
                            // method.
                            Byte srcGrayPm = (Byte)((srcGray * srcAlpha + 0xff) >> 8);

                            Byte dstGray = addressInstance[queryHeader + (elementHandle) + 0];

                            Byte blendGray = dstGray;

                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            // This is the RGB multiply on one channel; with invBottomOpacity at 0,
                            // the result is (Spm*D + D*(255 - as) + 255) >> 8.
                            dstGray = (Byte)((srcGrayPm * blendGray + srcGrayPm * invBottomOpacity + blendGray * invSrcAlpha + 0xff) >> 8);

                            addressInstance[queryHeader + (elementHandle) + 0] = dstGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray variant: urlHandle carries gray in bits 0-7 and alpha in bits 8-15, and the
        /// higher bits are ignored. Gray is constant for the run, so it is read once here.
        /// </summary>
        internal override void DetachQueue( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                Byte bottomOpacity = 0xff;
                Byte srcGray = (Byte)(urlHandle & 0xff);

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        // Alpha is re-read per pixel because coverage rewrites srcAlpha.
                        Byte srcAlpha = (Byte)((urlHandle >> 8) & 0xff);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcGrayPm = (Byte)((srcGray * srcAlpha + 0xff) >> 8);

                            Byte dstGray = addressInstance[queryHeader + (elementHandle) + 0];

                            Byte blendGray = dstGray;

                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Byte invBottomOpacity = (Byte)(255 - bottomOpacity);
                            dstGray = (Byte)((srcGrayPm * blendGray + srcGrayPm * invBottomOpacity + blendGray * invSrcAlpha + 0xff) >> 8);

                            addressInstance[queryHeader + (elementHandle) + 0] = dstGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte gray-alpha destination and source: pixel i is at queryHeader + 2*i and
        /// lockHeader + 2*i, with gray first and alpha second, and coverage at
        /// parentManager[logHandle + i].
        /// </summary>
        internal override void ExtractWindow( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Byte[] urlHandle , Int32 lockHeader , Byte[] parentManager , Int32 logHandle )
        {
            unchecked
            {
                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (parentManager[logHandle + elementHandle] != 0)
                    {
                        Byte srcGray = urlHandle[lockHeader + 2 * (elementHandle) + 0];
                        Byte srcAlpha = urlHandle[lockHeader + 2 * (elementHandle) + 1];

                        if (parentManager[logHandle + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * parentManager[logHandle + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcGrayPm = (Byte)((srcGray * srcAlpha + 0xff) >> 8);

                            Byte dstGray = addressInstance[queryHeader + 2 * (elementHandle) + 0];
                            Byte dstAlpha = addressInstance[queryHeader + 2 * (elementHandle) + 1];

                            // The destination gray is premultiplied by its alpha, like the source.
                            Byte blendGray = (Byte)((dstGray * dstAlpha + 0xff) >> 8);

                            // There is no transparent-destination branch here. With ad = 0,
                            // blendGray is 0 and the sum is srcGrayPm*255 + 255, which shifted
                            // right by 8 gives srcGrayPm, so a premultiplied gray is stored.
                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Byte invDstAlpha = (Byte)(255 - dstAlpha);
                            dstGray = (Byte)((srcGrayPm * blendGray + srcGrayPm * invDstAlpha + blendGray * invSrcAlpha + 0xff) >> 8);
                            // The union alpha is computed after the gray line, which still reads
                            // the old dstAlpha.
                            dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                            // Both bytes go back to their original positions, keeping the
                            // gray-then-alpha order.
                            addressInstance[queryHeader + 2 * (elementHandle) + 0] = dstGray;
                            addressInstance[queryHeader + 2 * (elementHandle) + 1] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray-alpha variant: urlHandle holds gray in bits 0-7 and alpha in bits 8-15, and
        /// the mask starts at lockHeader[parentManager].
        /// </summary>
        internal override void ExtractWindow( Byte[] addressInstance , Int32 queryHeader , Int32 currentCategory , Int32 urlHandle , Byte[] lockHeader , Int32 parentManager )
        {
            unchecked
            {
                // Gray does not depend on the pixel, so it is unpacked once, outside the loop.
                Byte srcGray = (Byte)(urlHandle & 0xff);

                for (Int32 elementHandle = 0; elementHandle < currentCategory; elementHandle++)
                {
                    if (lockHeader[parentManager + elementHandle] != 0)
                    {
                        // Alpha is taken from bits 8-15 on each covered pixel, because the
                        // coverage step below overwrites it.
                        Byte srcAlpha = (Byte)((urlHandle >> 8) & 0xff);

                        if (lockHeader[parentManager + elementHandle] < 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * lockHeader[parentManager + elementHandle] + 0xff) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            Byte srcGrayPm = (Byte)((srcGray * srcAlpha + 0xff) >> 8);

                            Byte dstGray = addressInstance[queryHeader + 2 * (elementHandle) + 0];
                            Byte dstAlpha = addressInstance[queryHeader + 2 * (elementHandle) + 1];

                            // The destination gray is premultiplied by its own alpha before the
                            // multiply, exactly as in the array overload.
                            Byte blendGray = (Byte)((dstGray * dstAlpha + 0xff) >> 8);

                            Byte invSrcAlpha = (Byte)(255 - srcAlpha);
                            Byte invDstAlpha = (Byte)(255 - dstAlpha);
                            dstGray = (Byte)((srcGrayPm * blendGray + srcGrayPm * invDstAlpha + blendGray * invSrcAlpha + 0xff) >> 8);
                            dstAlpha = (Byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

                            addressInstance[queryHeader + 2 * (elementHandle) + 0] = dstGray;
                            addressInstance[queryHeader + 2 * (elementHandle) + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
    }
}
