/*
 * Composites source pixels onto a destination buffer through a per-pixel coverage mask using the
 * lighten blend. Both sides are premultiplied, then each channel becomes (max(sP·dA, dP·sA) +
 * sP·(255 − dA) + dP·(255 − sA)) / 255, and alpha becomes sA + dA − sA·dA/255. The mask scales
 * only the source alpha, and the colors are premultiplied from that scaled alpha. Overloads cover
 * packed ARGB ints, 4-byte RGBA, 3-byte RGB, 1-byte gray and 2-byte gray-alpha destinations; the
 * 3-byte and 1-byte ones are taken as opaque. Each overload takes a source buffer or one solid
 * color, and zero mask bytes or zero scaled alphas leave destination pixels untouched.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class OutlineLoader : ComponentList
    {
        public OutlineLoader() { }

        /// <summary>
        /// Blends versionID packed ARGB pixels of handlerPosition, from lastQuery, onto lastWrapper
        /// from managerID. parentHandler, from containerHeader, gives one coverage byte per pixel.
        /// The stored channels are the blend formula's result as computed.
        /// </summary>
        internal override void UnregisterTextFile(Int32[] lastWrapper, Int32 managerID, Int32 versionID, Int32[] handlerPosition, Int32 lastQuery, Byte[] parentHandler, Int32 containerHeader)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPremul, dstGreenPremul, dstBluePremul, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPremul, srcGreenPremul, srcBluePremul;

            for (Int32 i = 0; i < versionID; i++)
            {
                if (parentHandler[containerHeader + i] != 0)
                {
                    srcAlpha = (Byte)(((handlerPosition[lastQuery + i] >> 24) & 0xff));
                    srcRed = (Byte)(((handlerPosition[lastQuery + i] >> 16) & 0xff));
                    srcGreen = (Byte)(((handlerPosition[lastQuery + i] >> 8) & 0xff));
                    srcBlue = (Byte)(((handlerPosition[lastQuery + i]) & 0xff));

                    // Coverage below 255 scales only alpha. RGB stays unscaled here and is
                    // premultiplied below by the scaled alpha, which folds coverage into the
                    // colors once.
                    if (parentHandler[containerHeader + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        // Premultiplies each color by the scaled alpha. For example, red 200 at
                        // alpha 128 gives (25600 + 255) >> 8 = 100.
                        srcRedPremul = (Byte)((srcRed * srcAlpha) + 0xff >> 8);
                        srcGreenPremul = (Byte)((srcGreen * srcAlpha) + 0xff >> 8);
                        srcBluePremul = (Byte)((srcBlue * srcAlpha) + 0xff >> 8);

                        dstAlpha = (Byte)(((lastWrapper[managerID + i] >> 24) & 0xff));
                        dstRed = (Byte)(((lastWrapper[managerID + i] >> 16) & 0xff));
                        dstGreen = (Byte)(((lastWrapper[managerID + i] >> 8) & 0xff));
                        dstBlue = (Byte)(((lastWrapper[managerID + i]) & 0xff));

                        // The destination is premultiplied by its own alpha the same way, so a
                        // transparent destination (dA = 0) contributes nothing to the max or the
                        // destination-only term.
                        dstRedPremul = (Byte)((dstRed * dstAlpha) + 0xff >> 8);
                        dstGreenPremul = (Byte)((dstGreen * dstAlpha) + 0xff >> 8);
                        dstBluePremul = (Byte)((dstBlue * dstAlpha) + 0xff >> 8);

                        // These complements weight the source-only and destination-only parts of
                        // the formula. Both fit in a byte because alphas range from 0 to 255.
                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        // Worked case with sA = dA = 255, sP = 200 and dP = 100: the inverse terms
                        // are 0, max(51000, 25500) = 51000, and (51000 + 255) >> 8 = 200, the
                        // lighter channel. With dA = 0, the max term and dP are both 0, so the
                        // result is (200·255 + 255) >> 8 = 200.
                        dstRed = (Byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 0xff >> 8);
                        dstGreen = (Byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 0xff >> 8);
                        dstBlue = (Byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 0xff >> 8);

                        // Worked case with sA = dA = 128: 256 − ((16384 + 255) >> 8) = 256 − 64 =
                        // 192.
                        dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        // Repacks as ARGB. An alpha of 128 or more sets the sign bit, which keeps
                        // the same bit layout.
                        lastWrapper[managerID + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form: handlerPosition is one packed ARGB color, and lastQuery from
        /// parentHandler is the mask.
        /// </summary>
        internal override void UnregisterTextFile(Int32[] lastWrapper, Int32 managerID, Int32 versionID, Int32 handlerPosition, Byte[] lastQuery, Int32 parentHandler)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPremul, dstGreenPremul, dstBluePremul, srcAlpha;
            // RGB never changes per pixel here, so it is unpacked once before the loop. Only alpha
            // is re-read on each pass, because mask scaling overwrites it.
            Byte srcRed = (Byte)((((handlerPosition) >> 16) & 0xff));
            Byte srcGreen = (Byte)((((handlerPosition) >> 8) & 0xff));
            Byte srcBlue = (Byte)(((handlerPosition) & 0xff));

            for (Int32 i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    srcAlpha = (Byte)(((handlerPosition >> 24) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        // The premultiplied source colors are recomputed per pixel because
                        // srcAlpha varies with each mask byte.
                        Byte srcRedPremul = (Byte)((srcRed * srcAlpha) + 0xff >> 8);
                        Byte srcGreenPremul = (Byte)((srcGreen * srcAlpha) + 0xff >> 8);
                        Byte srcBluePremul = (Byte)((srcBlue * srcAlpha) + 0xff >> 8);

                        dstAlpha = (Byte)(((lastWrapper[managerID + i] >> 24) & 0xff));
                        dstRed = (Byte)(((lastWrapper[managerID + i] >> 16) & 0xff));
                        dstGreen = (Byte)(((lastWrapper[managerID + i] >> 8) & 0xff));
                        dstBlue = (Byte)(((lastWrapper[managerID + i]) & 0xff));

                        dstRedPremul = (Byte)((dstRed * dstAlpha) + 0xff >> 8);
                        dstGreenPremul = (Byte)((dstGreen * dstAlpha) + 0xff >> 8);
                        dstBluePremul = (Byte)((dstBlue * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstRed = (Byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 0xff >> 8);
                        dstGreen = (Byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 0xff >> 8);
                        dstBlue = (Byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 0xff >> 8);

                        dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        lastWrapper[managerID + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte overload: pixel i occupies bytes offset + 4·i through offset + 4·i + 3, in R,
        /// G, B, A order, in both buffers. The mask stays at one byte per pixel.
        /// </summary>
        internal override void UnregisterTextFile(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Byte[] handlerPosition, Int32 lastQuery, Byte[] parentHandler, Int32 containerHeader)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPremul, dstGreenPremul, dstBluePremul, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPremul, srcGreenPremul, srcBluePremul;

            for (Int32 i = 0; i < versionID; i++)
            {
                if (parentHandler[containerHeader + i] != 0)
                {
                    srcRed = handlerPosition[lastQuery + 4 * i];
                    srcGreen = handlerPosition[lastQuery + 4 * i + 1];
                    srcBlue = handlerPosition[lastQuery + 4 * i + 2];
                    srcAlpha = handlerPosition[lastQuery + 4 * i + 3];

                    if (parentHandler[containerHeader + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcRedPremul = (Byte)((srcRed * srcAlpha) + 0xff >> 8);
                        srcGreenPremul = (Byte)((srcGreen * srcAlpha) + 0xff >> 8);
                        srcBluePremul = (Byte)((srcBlue * srcAlpha) + 0xff >> 8);

                        // The destination is read only for covered pixels with nonzero source
                        // alpha.
                        dstRed = lastWrapper[managerID + 4 * i];
                        dstGreen = lastWrapper[managerID + 4 * i + 1];
                        dstBlue = lastWrapper[managerID + 4 * i + 2];
                        dstAlpha = lastWrapper[managerID + 4 * i + 3];

                        dstRedPremul = (Byte)((dstRed * dstAlpha) + 0xff >> 8);
                        dstGreenPremul = (Byte)((dstGreen * dstAlpha) + 0xff >> 8);
                        dstBluePremul = (Byte)((dstBlue * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstRed = (Byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 0xff >> 8);
                        dstGreen = (Byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 0xff >> 8);
                        dstBlue = (Byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 0xff >> 8);

                        dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));
                        // Channels are written back in the order they were read.
                        lastWrapper[managerID + 4 * i] = dstRed;
                        lastWrapper[managerID + 4 * i + 1] = dstGreen;
                        lastWrapper[managerID + 4 * i + 2] = dstBlue;
                        lastWrapper[managerID + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid ARGB color onto a 4-byte RGBA destination. The color is unpacked by
        /// shifts because its packed order, with A in the top byte, differs from the buffer's byte
        /// order.
        /// </summary>
        internal override void UnregisterTextFile(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Int32 handlerPosition, Byte[] lastQuery, Int32 parentHandler)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPremul, dstGreenPremul, dstBluePremul, srcAlpha;
            // Unpacked once outside the loop because the mask never changes these three channels.
            Byte srcRed = (Byte)((((handlerPosition) >> 16) & 0xff));
            Byte srcGreen = (Byte)((((handlerPosition) >> 8) & 0xff));
            Byte srcBlue = (Byte)(((handlerPosition) & 0xff));

            for (Int32 i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    srcAlpha = (Byte)(((handlerPosition >> 24) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        Byte srcRedPremul = (Byte)((srcRed * srcAlpha) + 0xff >> 8);
                        Byte srcGreenPremul = (Byte)((srcGreen * srcAlpha) + 0xff >> 8);
                        Byte srcBluePremul = (Byte)((srcBlue * srcAlpha) + 0xff >> 8);

                        dstRed = lastWrapper[managerID + 4 * i];
                        dstGreen = lastWrapper[managerID + 4 * i + 1];
                        dstBlue = lastWrapper[managerID + 4 * i + 2];
                        dstAlpha = lastWrapper[managerID + 4 * i + 3];

                        dstRedPremul = (Byte)((dstRed * dstAlpha) + 0xff >> 8);
                        dstGreenPremul = (Byte)((dstGreen * dstAlpha) + 0xff >> 8);
                        dstBluePremul = (Byte)((dstBlue * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstRed = (Byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 0xff >> 8);
                        dstGreen = (Byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 0xff >> 8);
                        dstBlue = (Byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 0xff >> 8);

                        dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        lastWrapper[managerID + 4 * i] = dstRed;
                        lastWrapper[managerID + 4 * i + 1] = dstGreen;
                        lastWrapper[managerID + 4 * i + 2] = dstBlue;
                        lastWrapper[managerID + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha byte.
        /// The destination is taken as opaque, and pixel i starts at managerID + 3·i.
        /// </summary>
        internal override void EditImage(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Byte[] handlerPosition, Int32 lastQuery, Byte[] parentHandler, Int32 containerHeader)
        {
            // Fixed at 255, so invDstAlpha is always 0 and the source-only term of the formula
            // drops out.
            Byte dstAlpha = 255;
            Byte dstRed, dstGreen, dstBlue, dstRedPremul, dstGreenPremul, dstBluePremul, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPremul, srcGreenPremul, srcBluePremul;

            for (Int32 i = 0; i < versionID; i++)
            {
                if (parentHandler[containerHeader + i] != 0)
                {
                    srcRed = handlerPosition[lastQuery + 4 * i];
                    srcGreen = handlerPosition[lastQuery + 4 * i + 1];
                    srcBlue = handlerPosition[lastQuery + 4 * i + 2];
                    srcAlpha = handlerPosition[lastQuery + 4 * i + 3];

                    if (parentHandler[containerHeader + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcRedPremul = (Byte)((srcRed * srcAlpha) + 0xff >> 8);
                        srcGreenPremul = (Byte)((srcGreen * srcAlpha) + 0xff >> 8);
                        srcBluePremul = (Byte)((srcBlue * srcAlpha) + 0xff >> 8);

                        dstRed = lastWrapper[managerID + 3 * i];
                        dstGreen = lastWrapper[managerID + 3 * i + 1];
                        dstBlue = lastWrapper[managerID + 3 * i + 2];

                        // With dA = 255 this leaves the value unchanged: (d·255 + 255) >> 8 equals
                        // d for every byte value d.
                        dstRedPremul = (Byte)((dstRed * dstAlpha) + 0xff >> 8);
                        dstGreenPremul = (Byte)((dstGreen * dstAlpha) + 0xff >> 8);
                        dstBluePremul = (Byte)((dstBlue * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        // Here the formula reduces to (max(sP·255, d·sA) + d·(255 − sA) + 255) >>
                        // 8. With sA = 255 it yields max(sP, d).
                        dstRed = (Byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 0xff >> 8);
                        dstGreen = (Byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 0xff >> 8);
                        dstBlue = (Byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 0xff >> 8);

                        // No alpha is computed or stored, because the destination layout has no
                        // alpha byte.
                        lastWrapper[managerID + 3 * i] = dstRed;
                        lastWrapper[managerID + 3 * i + 1] = dstGreen;
                        lastWrapper[managerID + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid ARGB color onto a 3-byte RGB destination that is taken as opaque.
        /// </summary>
        internal override void EditImage(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Int32 handlerPosition, Byte[] lastQuery, Int32 parentHandler)
        {
            Byte dstAlpha = 255;
            Byte dstRed, dstGreen, dstBlue, dstRedPremul, dstGreenPremul, dstBluePremul, srcAlpha;
            // Unpacked once because the mask scales only alpha.
            Byte srcRed = (Byte)((((handlerPosition) >> 16) & 0xff));
            Byte srcGreen = (Byte)((((handlerPosition) >> 8) & 0xff));
            Byte srcBlue = (Byte)(((handlerPosition) & 0xff));

            for (Int32 i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    srcAlpha = (Byte)(((handlerPosition >> 24) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        Byte srcRedPremul = (Byte)((srcRed * srcAlpha) + 0xff >> 8);
                        Byte srcGreenPremul = (Byte)((srcGreen * srcAlpha) + 0xff >> 8);
                        Byte srcBluePremul = (Byte)((srcBlue * srcAlpha) + 0xff >> 8);

                        dstRed = lastWrapper[managerID + 3 * i];
                        dstGreen = lastWrapper[managerID + 3 * i + 1];
                        dstBlue = lastWrapper[managerID + 3 * i + 2];

                        dstRedPremul = (Byte)((dstRed * dstAlpha) + 0xff >> 8);
                        dstGreenPremul = (Byte)((dstGreen * dstAlpha) + 0xff >> 8);
                        dstBluePremul = (Byte)((dstBlue * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstRed = (Byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 0xff >> 8);
                        dstGreen = (Byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 0xff >> 8);
                        dstBlue = (Byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 0xff >> 8);

                        lastWrapper[managerID + 3 * i] = dstRed;
                        lastWrapper[managerID + 3 * i + 1] = dstGreen;
                        lastWrapper[managerID + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends gray-alpha source pixels (2 bytes each, gray first) onto a 1-byte gray
        /// destination that is taken as opaque.
        /// </summary>
        internal override void UpdateView(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Byte[] handlerPosition, Int32 lastQuery, Byte[] parentHandler, Int32 containerHeader)
        {
            // The destination is implied opaque, so the result needs no alpha and invDstAlpha is
            // always 0.
            Byte dstAlpha = 255;
            Byte dstGray, dstGrayPremul, srcAlpha, srcGray, srcGrayPremul;

            for (Int32 i = 0; i < versionID; i++)
            {
                if (parentHandler[containerHeader + i] != 0)
                {
                    // Source pixel i starts at lastQuery + 2·i, with its alpha in the next byte.
                    // The destination uses one byte per pixel at managerID + i.
                    srcGray = handlerPosition[lastQuery + 2 * i];
                    srcAlpha = handlerPosition[lastQuery + 2 * i + 1];

                    if (parentHandler[containerHeader + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcGrayPremul = (Byte)((srcGray * srcAlpha) + 0xff >> 8);

                        dstGray = lastWrapper[managerID + i];

                        dstGrayPremul = (Byte)((dstGray * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        // Worked case with sA = 128, source gray 200 and destination gray 100: sP
                        // = 100, max(25500, 12800) = 25500, plus 100·127 = 12700, so (38200 + 255)
                        // >> 8 = 150.
                        dstGray = (Byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 0xff >> 8);

                        lastWrapper[managerID + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form: handlerPosition holds gray in its low byte and alpha in bits 8–15. The
        /// destination is 1-byte gray taken as opaque.
        /// </summary>
        internal override void UpdateView(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Int32 handlerPosition, Byte[] lastQuery, Int32 parentHandler)
        {
            Byte dstAlpha = 255;
            Byte dstGray, dstGrayPremul, srcAlpha;
            // Gray is fixed for the whole span, so it is unpacked once. Alpha is re-read per pixel
            // because the mask scales it.
            Byte srcGray = (Byte)(handlerPosition & 0xff);

            for (Int32 i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    srcAlpha = (Byte)(((handlerPosition >> 8) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        Byte srcGrayPremul = (Byte)((srcGray * srcAlpha) + 0xff >> 8);

                        dstGray = lastWrapper[managerID + i];

                        dstGrayPremul = (Byte)((dstGray * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstGray = (Byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 0xff >> 8);

                        lastWrapper[managerID + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte gray-alpha source pixels onto a 2-byte gray-alpha destination. Both store
        /// gray then alpha at offset + 2·i. Both the blended gray and the combined alpha are
        /// written back.
        /// </summary>
        internal override void PublishDialog(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Byte[] handlerPosition, Int32 lastQuery, Byte[] parentHandler, Int32 containerHeader)
        {
            Byte dstAlpha, dstGray, dstGrayPremul, srcAlpha, srcGray, srcGrayPremul;

            for (Int32 i = 0; i < versionID; i++)
            {
                if (parentHandler[containerHeader + i] != 0)
                {
                    srcGray = handlerPosition[lastQuery + 2 * i];
                    srcAlpha = handlerPosition[lastQuery + 2 * i + 1];

                    if (parentHandler[containerHeader + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        srcGrayPremul = (Byte)((srcGray * srcAlpha) + 0xff >> 8);

                        dstGray = lastWrapper[managerID + 2 * i];
                        // Destination alpha is read per pixel here, unlike in the opaque-gray
                        // overloads, so invDstAlpha can be nonzero and the source-only term
                        // counts.
                        dstAlpha = lastWrapper[managerID + 2 * i + 1];

                        dstGrayPremul = (Byte)((dstGray * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstGray = (Byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 0xff >> 8);

                        // Combined coverage for the destination's alpha byte. For example, sA =
                        // 255 always yields 255, whatever dA is.
                        dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        lastWrapper[managerID + 2 * i] = dstGray;
                        lastWrapper[managerID + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid gray color, with gray in the low byte and alpha in bits 8–15, onto a
        /// 2-byte gray-alpha destination.
        /// </summary>
        internal override void PublishDialog(Byte[] lastWrapper, Int32 managerID, Int32 versionID, Int32 handlerPosition, Byte[] lastQuery, Int32 parentHandler)
        {
            Byte dstAlpha, dstGray, dstGrayPremul, srcAlpha;
            // Gray is constant across the span. Alpha is reloaded on each pass because mask
            // scaling overwrites it.
            Byte srcGray = (Byte)(handlerPosition & 0xff);

            for (Int32 i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    srcAlpha = (Byte)(((handlerPosition >> 8) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcAlpha = (Byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        Byte srcGrayPremul = (Byte)((srcGray * srcAlpha) + 0xff >> 8);

                        dstGray = lastWrapper[managerID + 2 * i];
                        dstAlpha = lastWrapper[managerID + 2 * i + 1];

                        dstGrayPremul = (Byte)((dstGray * dstAlpha) + 0xff >> 8);

                        Byte invDstAlpha = (Byte)(255 - dstAlpha);
                        Byte invSrcAlpha = (Byte)(255 - srcAlpha);

                        dstGray = (Byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 0xff >> 8);

                        dstAlpha = (Byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        lastWrapper[managerID + 2 * i] = dstGray;
                        lastWrapper[managerID + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }
    }
}
