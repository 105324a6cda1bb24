/*
 * Blends a source into a destination pixel row with the overlay formula, where one coverage byte
 * per pixel sets how much of the source applies. Each overload walks nextAddress pixels from three
 * separate start offsets (destination, source, coverage). It skips pixels whose coverage or
 * reduced source alpha is zero and writes each blended value back into lineMap in place. The
 * RemovePane overloads keep a destination alpha, SplitCommand treats a three-byte RGB destination
 * as opaque, and CloneOptions does the same for a one-byte gray destination. Each has a
 * per-pixel-source form and a form taking one packed color for the whole row, and products use
 * (x*y + 255) >> 8 as a fast divide by 255.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Keeps no fields, so each call works only on the arrays and offsets passed to it and calls do
    /// not affect one another.
    /// </summary>
    internal class StubType : DirectoryAttribute
    {
        public StubType()
        {
        }


        /// <summary>
        /// Int form: destination and source are packed ARGB ints (alpha in bits 24-31, blue in
        /// 0-7), pixel i being lineMap[nextSession + i] and rootOutput[querySet + i], with coverage
        /// propStoreSet[rootCaption + i]. An offset or count past an array's end throws
        /// IndexOutOfRangeException partway through, after earlier pixels were already written.
        /// </summary>
        internal override void RemovePane(int[] lineMap, int nextSession, int nextAddress, int[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte srcBluePre;
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte dstRedPre;
            byte dstGreenPre;
            byte dstBluePre;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcRedPre;
            byte srcGreenPre;
            int index = 0;
            while (index < nextAddress)
            {
                // Zero coverage leaves the destination pixel untouched, so masked-out pixels cost
                // only this one read.
                if (propStoreSet[rootCaption + index] != 0)
                {
                    // Unpacks straight (non-premultiplied) channels; the & 255 after each shift
                    // clears the sign bits that >> carries in when the color's alpha is 128 or
                    // more.
                    srcAlpha = (byte)(rootOutput[querySet + index] >> 24 & 255);
                    srcRed = (byte)(rootOutput[querySet + index] >> 16 & 255);
                    srcGreen = (byte)(rootOutput[querySet + index] >> 8 & 255);
                    srcBlue = (byte)(rootOutput[querySet + index] & 255);
                    // Partial coverage scales only the alpha, and the color is premultiplied by
                    // this reduced alpha below. Example: alpha 200 at coverage 128 gives (25600 +
                    // 255) >> 8 = 100. Coverage 255 skips the multiply, and the formula would
                    // return the unchanged alpha in that case anyway.
                    if (propStoreSet[rootCaption + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * propStoreSet[rootCaption + index] + 255 >> 8);
                    }
                    // A source reduced to zero alpha cannot change the destination, so the pixel
                    // is skipped before the destination is even read.
                    if (srcAlpha != 0)
                    {
                        // Premultiplies the source color by its alpha; full alpha keeps the value,
                        // e.g. (200*255 + 255) >> 8 = 200, and zero alpha gives 0.
                        srcRedPre = (byte)(srcRed * srcAlpha + 255 >> 8);
                        srcGreenPre = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        srcBluePre = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        // The destination is read only after both skip checks and is premultiplied
                        // the same way, so both sides of the blend are in one form.
                        dstAlpha = (byte)(lineMap[nextSession + index] >> 24 & 255);
                        dstRed = (byte)(lineMap[nextSession + index] >> 16 & 255);
                        dstGreen = (byte)(lineMap[nextSession + index] >> 8 & 255);
                        dstBlue = (byte)(lineMap[nextSession + index] & 255);
                        dstRedPre = (byte)(dstRed * dstAlpha + 255 >> 8);
                        dstGreenPre = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        dstBluePre = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        // These are the (1 - alpha) terms of the blend, weighting the part of each
                        // side that the other does not cover.
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Overlay blend in premultiplied form, branching on the destination: the
                        // screen-like first branch applies where twice its premultiplied value
                        // reaches its alpha, otherwise the multiply-like second one does. With
                        // both alphas 255, source 200 over destination 100 takes the second
                        // branch, 2*200*100 >> 8 = 156, and source 100 over 200 takes the first,
                        // (51000 + 102000 - 40000 - 65025 + 255) >> 8 = 188.
                        dstRed = (byte)((2 * dstRedPre >= dstAlpha ? srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcRedPre * dstRedPre + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha >> 8));
                        dstGreen = (byte)((2 * dstGreenPre >= dstAlpha ? srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcGreenPre * dstGreenPre + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha >> 8));
                        dstBlue = (byte)((2 * dstBluePre >= dstAlpha ? srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcBluePre * dstBluePre + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha >> 8));
                        // Result alpha is the source-over union Sa + Da - Sa*Da/255, e.g. 128 and
                        // 128 give 256 - 64 = 192. It must come after the three color lines
                        // because they still need the old dstAlpha that this overwrites.
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // Repacks in the ARGB layout it was read in; the shifted bytes do not
                        // overlap, so + gives the same bits as a bitwise or.
                        lineMap[nextSession + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (dstBlue << 0);
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB color in rootOutput for the whole row; here querySet is
        /// the coverage array and propStoreSet its start offset, so parameter roles shift between
        /// overloads.
        /// </summary>
        internal override void RemovePane(int[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte srcBluePre;
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte dstRedPre;
            byte dstGreenPre;
            byte dstBluePre;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcRedPre;
            byte srcGreenPre;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    // The constant color is unpacked again on each covered pixel because srcAlpha
                    // is overwritten by that pixel's coverage scaling and must start from the
                    // color's own alpha.
                    srcAlpha = (byte)(rootOutput >> 24 & 255);
                    srcRed = (byte)(rootOutput >> 16 & 255);
                    srcGreen = (byte)(rootOutput >> 8 & 255);
                    srcBlue = (byte)(rootOutput & 255);
                    if (querySet[propStoreSet + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * querySet[propStoreSet + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcRedPre = (byte)(srcRed * srcAlpha + 255 >> 8);
                        srcGreenPre = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        srcBluePre = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        dstAlpha = (byte)(lineMap[nextSession + index] >> 24 & 255);
                        dstRed = (byte)(lineMap[nextSession + index] >> 16 & 255);
                        dstGreen = (byte)(lineMap[nextSession + index] >> 8 & 255);
                        dstBlue = (byte)(lineMap[nextSession + index] & 255);
                        dstRedPre = (byte)(dstRed * dstAlpha + 255 >> 8);
                        dstGreenPre = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        dstBluePre = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((2 * dstRedPre >= dstAlpha ? srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcRedPre * dstRedPre + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha >> 8));
                        dstGreen = (byte)((2 * dstGreenPre >= dstAlpha ? srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcGreenPre * dstGreenPre + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha >> 8));
                        dstBlue = (byte)((2 * dstBluePre >= dstAlpha ? srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcBluePre * dstBluePre + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha >> 8));
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        lineMap[nextSession + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (dstBlue << 0);
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Byte form: each pixel is four bytes in R, G, B, A order, so nextSession and querySet are
        /// byte offsets and pixel i starts at offset + i*4, while coverage still advances one byte
        /// per pixel. Example: nextSession 40 and pixel 3 use destination bytes 52 to 55.
        /// </summary>
        internal override void RemovePane(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte srcBluePre;
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte dstRedPre;
            byte dstGreenPre;
            byte dstBluePre;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcRedPre;
            byte srcGreenPre;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    // Channels are separate bytes, so no shifting or masking is needed; alpha is
                    // the fourth byte of the source pixel.
                    srcRed = rootOutput[querySet + index * 4];
                    srcGreen = rootOutput[querySet + index * 4 + 1];
                    srcBlue = rootOutput[querySet + index * 4 + 2];
                    srcAlpha = rootOutput[querySet + index * 4 + 3];
                    if (propStoreSet[rootCaption + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * propStoreSet[rootCaption + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcRedPre = (byte)(srcRed * srcAlpha + 255 >> 8);
                        srcGreenPre = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        srcBluePre = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        dstRed = lineMap[nextSession + index * 4];
                        dstGreen = lineMap[nextSession + index * 4 + 1];
                        dstBlue = lineMap[nextSession + index * 4 + 2];
                        dstAlpha = lineMap[nextSession + index * 4 + 3];
                        dstRedPre = (byte)(dstRed * dstAlpha + 255 >> 8);
                        dstGreenPre = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        dstBluePre = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((2 * dstRedPre >= dstAlpha ? srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcRedPre * dstRedPre + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha >> 8));
                        dstGreen = (byte)((2 * dstGreenPre >= dstAlpha ? srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcGreenPre * dstGreenPre + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha >> 8));
                        dstBlue = (byte)((2 * dstBluePre >= dstAlpha ? srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcBluePre * dstBluePre + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha >> 8));
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // Stores in the same R, G, B, A order used on read, with the union alpha
                        // in byte 3.
                        lineMap[nextSession + index * 4] = dstRed;
                        lineMap[nextSession + index * 4 + 1] = dstGreen;
                        lineMap[nextSession + index * 4 + 2] = dstBlue;
                        lineMap[nextSession + index * 4 + 3] = dstAlpha;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Byte RGBA destination with one packed ARGB color: the color is unpacked by shifts (alpha
        /// high), but results are written by byte position in R, G, B, A order.
        /// </summary>
        internal override void RemovePane(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte srcBluePre;
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte dstRedPre;
            byte dstGreenPre;
            byte dstBluePre;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcRedPre;
            byte srcGreenPre;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    // Re-read per pixel for the same reason as the int constant-color form:
                    // srcAlpha is scaled by each pixel's coverage.
                    srcAlpha = (byte)(rootOutput >> 24 & 255);
                    srcRed = (byte)(rootOutput >> 16 & 255);
                    srcGreen = (byte)(rootOutput >> 8 & 255);
                    srcBlue = (byte)(rootOutput & 255);
                    if (querySet[propStoreSet + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * querySet[propStoreSet + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcRedPre = (byte)(srcRed * srcAlpha + 255 >> 8);
                        srcGreenPre = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        srcBluePre = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        dstRed = lineMap[nextSession + index * 4];
                        dstGreen = lineMap[nextSession + index * 4 + 1];
                        dstBlue = lineMap[nextSession + index * 4 + 2];
                        dstAlpha = lineMap[nextSession + index * 4 + 3];
                        dstRedPre = (byte)(dstRed * dstAlpha + 255 >> 8);
                        dstGreenPre = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        dstBluePre = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((2 * dstRedPre >= dstAlpha ? srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcRedPre * dstRedPre + srcRedPre * invDstAlpha + dstRedPre * invSrcAlpha >> 8));
                        dstGreen = (byte)((2 * dstGreenPre >= dstAlpha ? srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcGreenPre * dstGreenPre + srcGreenPre * invDstAlpha + dstGreenPre * invSrcAlpha >> 8));
                        dstBlue = (byte)((2 * dstBluePre >= dstAlpha ? srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255 >> 8 : 2 * srcBluePre * dstBluePre + srcBluePre * invDstAlpha + dstBluePre * invSrcAlpha >> 8));
                        dstAlpha = (byte)((int)srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        lineMap[nextSession + index * 4] = dstRed;
                        lineMap[nextSession + index * 4 + 1] = dstGreen;
                        lineMap[nextSession + index * 4 + 2] = dstBlue;
                        lineMap[nextSession + index * 4 + 3] = dstAlpha;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Blends onto an opaque RGB destination of three bytes per pixel with a four-byte RGBA
        /// source and one coverage byte per pixel. No alpha is written, so the destination keeps
        /// its three-byte layout.
        /// </summary>
        internal override void SplitCommand(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            // Fixed at 255 because the destination has no alpha byte; it makes invDstAlpha 0 and
            // lets destination channels be used without premultiplying.
            byte dstAlpha = 255;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    srcRed = rootOutput[querySet + index * 4];
                    srcGreen = rootOutput[querySet + index * 4 + 1];
                    srcBlue = rootOutput[querySet + index * 4 + 2];
                    srcAlpha = rootOutput[querySet + index * 4 + 3];
                    // Unlike RemovePane, the source is premultiplied before coverage is applied,
                    // and coverage then scales color and alpha together, so no channel exceeds
                    // alpha. Example: red 200, alpha 128, coverage 128: red becomes 100 then 50,
                    // alpha becomes 64.
                    srcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    if (propStoreSet[rootCaption + index] < 255)
                    {
                        srcRed = (byte)(srcRed * propStoreSet[rootCaption + index] + 255 >> 8);
                        srcGreen = (byte)(srcGreen * propStoreSet[rootCaption + index] + 255 >> 8);
                        srcBlue = (byte)(srcBlue * propStoreSet[rootCaption + index] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * propStoreSet[rootCaption + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Destination stride is 3 while the source stride is 4; both offsets are
                        // byte offsets.
                        dstRed = lineMap[nextSession + index * 3];
                        dstGreen = lineMap[nextSession + index * 3 + 1];
                        dstBlue = lineMap[nextSession + index * 3 + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // With dstAlpha 255 this is srcAlpha*255, the Sa*Da term of the first
                        // overlay branch.
                        int alphaProduct = srcAlpha * dstAlpha;
                        // Premultiplied form of the same blend with the destination taken as
                        // opaque. At dst=255 the first branch reduces to sa*255 - 2*0 +
                        // d*(255-sa), which keeps the destination's full value.
                        dstRed = (byte)((2 * dstRed >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha >> 8));
                        // The second branch with an opaque destination reduces to (2*S*D + D*(255
                        // - Sa)) >> 8; e.g. source 255 at alpha 255 over green 100 gives 51000 >>
                        // 8 = 199.
                        dstGreen = (byte)((2 * dstGreen >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha >> 8));
                        dstBlue = (byte)((2 * dstBlue >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha >> 8));
                        // Only color is stored; over an opaque destination the union alpha would
                        // be Sa + 255 - Sa = 255 anyway.
                        lineMap[nextSession + index * 3] = dstRed;
                        lineMap[nextSession + index * 3 + 1] = dstGreen;
                        lineMap[nextSession + index * 3 + 2] = dstBlue;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color form of the RGB blend: rootOutput is one packed ARGB color, querySet the
        /// coverage array and propStoreSet its offset.
        /// </summary>
        internal override void SplitCommand(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstAlpha = 255;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    // Unpacked and premultiplied inside the loop because the coverage scaling
                    // below overwrites all four source values for each pixel.
                    srcAlpha = (byte)(rootOutput >> 24 & 255);
                    srcRed = (byte)(rootOutput >> 16 & 255);
                    srcGreen = (byte)(rootOutput >> 8 & 255);
                    srcBlue = (byte)(rootOutput & 255);
                    srcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    if (querySet[propStoreSet + index] < 255)
                    {
                        srcRed = (byte)(srcRed * querySet[propStoreSet + index] + 255 >> 8);
                        srcGreen = (byte)(srcGreen * querySet[propStoreSet + index] + 255 >> 8);
                        srcBlue = (byte)(srcBlue * querySet[propStoreSet + index] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * querySet[propStoreSet + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = lineMap[nextSession + index * 3];
                        dstGreen = lineMap[nextSession + index * 3 + 1];
                        dstBlue = lineMap[nextSession + index * 3 + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int alphaProduct = srcAlpha * dstAlpha;
                        dstRed = (byte)((2 * dstRed >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha >> 8));
                        dstGreen = (byte)((2 * dstGreen >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha >> 8));
                        dstBlue = (byte)((2 * dstBlue >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha >> 8));
                        lineMap[nextSession + index * 3] = dstRed;
                        lineMap[nextSession + index * 3 + 1] = dstGreen;
                        lineMap[nextSession + index * 3 + 2] = dstBlue;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Gray form of the opaque blend: destination is one gray byte per pixel, source two bytes
        /// per pixel (gray then alpha), coverage one byte per pixel. Destination offsets step by 1
        /// and source offsets by 2 per pixel.
        /// </summary>
        internal override void CloneOptions(byte[] lineMap, int nextSession, int nextAddress, byte[] rootOutput, int querySet, byte[] propStoreSet, int rootCaption)
        {
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            int index = 0;
            while (index < nextAddress)
            {
                if (propStoreSet[rootCaption + index] != 0)
                {
                    srcGray = rootOutput[querySet + index * 2];
                    srcAlpha = rootOutput[querySet + index * 2 + 1];
                    // Premultiplies gray before coverage scaling, the same order as SplitCommand.
                    srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                    if (propStoreSet[rootCaption + index] < 255)
                    {
                        srcGray = (byte)(srcGray * propStoreSet[rootCaption + index] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * propStoreSet[rootCaption + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = lineMap[nextSession + index];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int alphaProduct = srcAlpha * dstAlpha;
                        // Single-channel opaque overlay; the test 2*dstGray >= 255 splits at
                        // destination gray 128. Example: source gray 255 at alpha 255 over 50
                        // takes the second branch, 2*255*50 >> 8 = 99.
                        dstGray = (byte)((2 * dstGray >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8 : 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha >> 8));
                        lineMap[nextSession + index] = dstGray;
                    }
                }
                index = index + 1;
            }
        }

        /// <summary>
        /// Constant-color gray form: rootOutput packs alpha in bits 8-15 and gray in bits 0-7;
        /// querySet is the coverage array and propStoreSet its offset.
        /// </summary>
        internal override void CloneOptions(byte[] lineMap, int nextSession, int nextAddress, int rootOutput, byte[] querySet, int propStoreSet)
        {
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            int index = 0;
            while (index < nextAddress)
            {
                if (querySet[propStoreSet + index] != 0)
                {
                    // Unpacked per pixel because coverage scaling overwrites both values.
                    srcAlpha = (byte)(rootOutput >> 8 & 255);
                    srcGray = (byte)(rootOutput & 255);
                    srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                    if (querySet[propStoreSet + index] < 255)
                    {
                        srcGray = (byte)(srcGray * querySet[propStoreSet + index] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * querySet[propStoreSet + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = lineMap[nextSession + index];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int alphaProduct = srcAlpha * dstAlpha;
                        dstGray = (byte)((2 * dstGray >= dstAlpha ? alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8 : 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha >> 8));
                        lineMap[nextSession + index] = dstGray;
                    }
                }
                index = index + 1;
            }
        }
    }
}
