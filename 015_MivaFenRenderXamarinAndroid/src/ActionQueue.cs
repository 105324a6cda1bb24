/*
 * Composites source pixels onto a destination buffer through a per-pixel coverage mask, using the
 * difference blend on channels treated as premultiplied: each color becomes s + d − 2·min(s·dA,
 * d·sA)/255, and alpha becomes sA + dA − sA·dA/255. Four overloads cover packed ARGB int buffers
 * and 4-byte RGBA byte buffers, and each takes either a source buffer or one solid ARGB color.
 * Every overload walks versionID pixels from the given offsets. It skips pixels whose mask byte or
 * scaled source alpha is zero and writes the results back into the destination in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ActionQueue : ComponentList
    {
        public ActionQueue() { }

        /// <summary>
        /// Blends versionID packed ARGB pixels of handlerPosition, starting at lastQuery, onto
        /// lastWrapper starting at managerID. parentHandler, starting at containerHeader, holds one
        /// mask byte per pixel. Each array must hold its offset plus versionID entries or indexing
        /// throws. A count of zero or less does nothing.
        /// </summary>
        internal override void UnregisterTextFile(int[] lastWrapper, int managerID, int versionID, int[] handlerPosition, int lastQuery, Byte[] parentHandler, int containerHeader)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;

            for (int i = 0; i < versionID; i++)
            {
                // A zero mask byte leaves the destination pixel untouched.
                if (parentHandler[containerHeader + i] != 0)
                {
                    // Alpha sits in bits 24–31. The & 0xff strips the sign bits that >> copies in
                    // when alpha is 128 or more and the int is negative.
                    srcAlpha = (byte)(((handlerPosition[lastQuery + i] >> 24) & 0xff));
                    srcRed = (byte)(((handlerPosition[lastQuery + i] >> 16) & 0xff));
                    srcGreen = (byte)(((handlerPosition[lastQuery + i] >> 8) & 0xff));
                    srcBlue = (byte)(((handlerPosition[lastQuery + i]) & 0xff));

                    // Partial coverage scales all four channels, as premultiplied values. A mask
                    // of 255 skips this step, so full coverage keeps the exact source values.
                    if (parentHandler[containerHeader + i] < 255)
                    {
                        // Because + binds tighter than >>, this is (x + 255) >> 8, which stands in
                        // for x / 255. For example, red 200 at mask 128 gives (25600 + 255) >> 8 =
                        // 100.
                        srcRed = (byte)((srcRed * parentHandler[containerHeader + i]) + 0xff >> 8);
                        srcGreen = (byte)((srcGreen * parentHandler[containerHeader + i]) + 0xff >> 8);
                        srcBlue = (byte)((srcBlue * parentHandler[containerHeader + i]) + 0xff >> 8);
                        srcAlpha = (byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    // Skipped when the scaled alpha is zero, so a fully transparent source never
                    // changes the destination.
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(((lastWrapper[managerID + i] >> 24) & 0xff));
                        dstRed = (byte)(((lastWrapper[managerID + i] >> 16) & 0xff));
                        dstGreen = (byte)(((lastWrapper[managerID + i] >> 8) & 0xff));
                        dstBlue = (byte)(((lastWrapper[managerID + i]) & 0xff));

                        // Worked case with both alphas at 255, s = 200 and d = 100: min(51000,
                        // 25500) = 25500, (51000 + 255) >> 8 = 200, and 200 + 100 − 200 = 100,
                        // which is the absolute difference.
                        dstRed = (byte)(srcRed + dstRed - (((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha)) + 0xff) >> 8));
                        dstGreen = (byte)(srcGreen + dstGreen - (((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 0xff) >> 8));
                        dstBlue = (byte)(srcBlue + dstBlue - (((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 0xff) >> 8));

                        // Union of coverage. With sA = dA = 255 this gives 510 − 255 = 255, and
                        // with dA = 0 it leaves sA.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        // Repacks as ARGB. When alpha is 128 or more, the shift lands in the sign
                        // bit, so the stored int is negative but holds the same bits.
                        lastWrapper[managerID + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color overload: handlerPosition is one packed ARGB color, and lastQuery from
        /// parentHandler is the mask. Only the destination and the mask are indexed per pixel.
        /// </summary>
        internal override void UnregisterTextFile(int[] lastWrapper, int managerID, int versionID, int handlerPosition, Byte[] lastQuery, int parentHandler)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;

            for (int i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    // The color is re-read from handlerPosition on every covered pixel because the
                    // mask scaling below overwrites these locals.
                    srcAlpha = (byte)(((handlerPosition >> 24) & 0xff));
                    srcRed = (byte)(((handlerPosition >> 16) & 0xff));
                    srcGreen = (byte)(((handlerPosition >> 8) & 0xff));
                    srcBlue = (byte)(((handlerPosition) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcRed = (byte)((srcRed * lastQuery[parentHandler + i]) + 0xff >> 8);
                        srcGreen = (byte)((srcGreen * lastQuery[parentHandler + i]) + 0xff >> 8);
                        srcBlue = (byte)((srcBlue * lastQuery[parentHandler + i]) + 0xff >> 8);
                        srcAlpha = (byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(((lastWrapper[managerID + i] >> 24) & 0xff));
                        dstRed = (byte)(((lastWrapper[managerID + i] >> 16) & 0xff));
                        dstGreen = (byte)(((lastWrapper[managerID + i] >> 8) & 0xff));
                        dstBlue = (byte)(((lastWrapper[managerID + i]) & 0xff));

                        dstRed = (byte)(srcRed + dstRed - (((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha)) + 0xff) >> 8));
                        dstGreen = (byte)(srcGreen + dstGreen - (((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 0xff) >> 8));
                        dstBlue = (byte)(srcBlue + dstBlue - (((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 0xff) >> 8));

                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        lastWrapper[managerID + i] = ((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer overload: each pixel takes four bytes in R, G, B, A order, so pixel i starts
        /// at offset + 4·i in both source and destination. The mask still uses one byte per pixel
        /// at containerHeader + i. lastWrapper needs managerID + 4·versionID bytes.
        /// </summary>
        internal override void UnregisterTextFile(Byte[] lastWrapper, int managerID, int versionID, Byte[] handlerPosition, int lastQuery, Byte[] parentHandler, int containerHeader)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;

            for (int i = 0; i < versionID; i++)
            {
                if (parentHandler[containerHeader + i] != 0)
                {
                    srcRed = handlerPosition[lastQuery + 4 * i];
                    srcGreen = handlerPosition[lastQuery + 4 * i + 1];
                    srcBlue = handlerPosition[lastQuery + 4 * i + 2];
                    srcAlpha = handlerPosition[lastQuery + 4 * i + 3];

                    if (parentHandler[containerHeader + i] < 255)
                    {
                        srcRed = (byte)((srcRed * parentHandler[containerHeader + i]) + 0xff >> 8);
                        srcGreen = (byte)((srcGreen * parentHandler[containerHeader + i]) + 0xff >> 8);
                        srcBlue = (byte)((srcBlue * parentHandler[containerHeader + i]) + 0xff >> 8);
                        srcAlpha = (byte)((srcAlpha * parentHandler[containerHeader + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        // The destination is read only after the source passes both zero checks,
                        // so skipped pixels cost no destination reads.
                        dstRed = lastWrapper[managerID + 4 * i];
                        dstGreen = lastWrapper[managerID + 4 * i + 1];
                        dstBlue = lastWrapper[managerID + 4 * i + 2];
                        dstAlpha = lastWrapper[managerID + 4 * i + 3];

                        dstRed = (byte)(srcRed + dstRed - (((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha)) + 0xff) >> 8));
                        dstGreen = (byte)(srcGreen + dstGreen - (((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 0xff) >> 8));
                        dstBlue = (byte)(srcBlue + dstBlue - (((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 0xff) >> 8));

                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        // Channels are written back in the same R, G, B, A order they were read.
                        lastWrapper[managerID + 4 * i] = dstRed;
                        lastWrapper[managerID + 4 * i + 1] = dstGreen;
                        lastWrapper[managerID + 4 * i + 2] = dstBlue;
                        lastWrapper[managerID + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid ARGB color into a 4-byte RGBA destination. The color's packed order,
        /// with A in the top byte, differs from the buffer's byte order, so it is unpacked by
        /// shifts rather than indexed.
        /// </summary>
        internal override void UnregisterTextFile(Byte[] lastWrapper, int managerID, int versionID, int handlerPosition, Byte[] lastQuery, int parentHandler)
        {
            Byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;

            for (int i = 0; i < versionID; i++)
            {
                if (lastQuery[parentHandler + i] != 0)
                {
                    // Re-extracted per covered pixel because mask scaling below overwrites all
                    // four locals.
                    srcAlpha = (byte)(((handlerPosition >> 24) & 0xff));
                    srcRed = (byte)(((handlerPosition >> 16) & 0xff));
                    srcGreen = (byte)(((handlerPosition >> 8) & 0xff));
                    srcBlue = (byte)(((handlerPosition) & 0xff));

                    if (lastQuery[parentHandler + i] < 255)
                    {
                        srcRed = (byte)((srcRed * lastQuery[parentHandler + i]) + 0xff >> 8);
                        srcGreen = (byte)((srcGreen * lastQuery[parentHandler + i]) + 0xff >> 8);
                        srcBlue = (byte)((srcBlue * lastQuery[parentHandler + i]) + 0xff >> 8);
                        srcAlpha = (byte)((srcAlpha * lastQuery[parentHandler + i]) + 0xff >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstRed = lastWrapper[managerID + 4 * i];
                        dstGreen = lastWrapper[managerID + 4 * i + 1];
                        dstBlue = lastWrapper[managerID + 4 * i + 2];
                        dstAlpha = lastWrapper[managerID + 4 * i + 3];

                        dstRed = (byte)(srcRed + dstRed - (((2 * Math.Min(srcRed * dstAlpha, dstRed * srcAlpha)) + 0xff) >> 8));
                        dstGreen = (byte)(srcGreen + dstGreen - (((2 * Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 0xff) >> 8));
                        dstBlue = (byte)(srcBlue + dstBlue - (((2 * Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 0xff) >> 8));

                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 0xff >> 8));

                        lastWrapper[managerID + 4 * i] = dstRed;
                        lastWrapper[managerID + 4 * i + 1] = dstGreen;
                        lastWrapper[managerID + 4 * i + 2] = dstBlue;
                        lastWrapper[managerID + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }
    }
}
