/*
 * Blends source pixels into a destination buffer in place, one pixel at a time, and weights each
 * source pixel by a coverage byte of its own. Every ReduceTreeNode overload, and BatchBuildStub,
 * runs the same per-channel formula; they differ only in pixel storage (packed 32-bit ARGB ints,
 * 4-byte groups in BGRA or RGBA order, or 3-byte BGR with no alpha) and in whether the source is a
 * parallel array or one constant colour. Pixels with zero coverage or zero effective source alpha
 * are left untouched. Channels are computed as doubles in 0..1 and rounded back to bytes.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ProjectSet : ConfigSerializer
    {
        public ProjectSet()
        {
        }

        /// <summary>
        /// Destination and source are packed ARGB ints, with alpha in the top byte and blue in the
        /// low byte. wrapperHandle pixels are processed, starting at wrapperDisposed in the
        /// destination, address in the source and variableID in the coverage array, so each array
        /// must hold that many entries past its offset.
        /// </summary>
        internal override void ReduceTreeNode(int[] dataEnabled, int wrapperDisposed, int wrapperHandle, int[] wrapperList, int address, byte[] previousOutput, int variableID)
        {
            int i;
            byte bA, bR, bG, bB;
            byte compA, compR, compG, compB;
            for (i = 0; i < wrapperHandle; i++) {
                // Zero coverage leaves the destination pixel exactly as it was.
                if (previousOutput[variableID + i] == 0)
                    continue;
                // Unpack the source pixel: alpha from bits 24-31, red from 16-23, green from 8-15,
                // blue from 0-7.
                compA = (byte)(wrapperList[address + i] >> 24 & 255);
                compR = (byte)(wrapperList[address + i] >> 16 & 255);
                compG = (byte)(wrapperList[address + i] >> 8 & 255);
                compB = (byte)(wrapperList[address + i] & 255);
                // Coverage scaling and normalisation happen in one step by dividing by 255*255:
                // red 128 at full coverage 255 gives 128*255/65025, about 0.502. The colour
                // channels are not multiplied by source alpha here.
                double compRA = compR * previousOutput[variableID + i] / (255.0 * 255.0);
                double compGA = compG * previousOutput[variableID + i] / (255.0 * 255.0);
                double compBA = compB * previousOutput[variableID + i] / (255.0 * 255.0);
                double compAA = compA * previousOutput[variableID + i] / (255.0 * 255.0);

                // A source that is fully transparent after coverage cannot change the pixel, so it
                // is skipped.
                if (compAA <= 0)
                    continue;

                bA = (byte)(dataEnabled[wrapperDisposed + i] >> 24 & 255);
                bR = (byte)(dataEnabled[wrapperDisposed + i] >> 16 & 255);
                bG = (byte)(dataEnabled[wrapperDisposed + i] >> 8 & 255);
                bB = (byte)(dataEnabled[wrapperDisposed + i] & 255);

                double bRA = bR / 255.0;
                double bGA = bG / 255.0;
                double bBA = bB / 255.0;
                // A zero backdrop alpha is read as 255, so the divisions by bAA below stay finite;
                // bRA / bAA then treats the stored channel as premultiplied by alpha.
                double bAA = (bA == 0 ? 1 : bA) / 255.0;

                // Byte alpha is scaled by coverage with (a*m + 255) >> 8, an approximate divide by
                // 255: a = 255 with m = 128 gives 32895 >> 8 = 128. Full coverage skips this step,
                // so 255 stays exact. The adjusted compA feeds only the alpha result; the channel
                // maths use compAA.
                if (previousOutput[variableID + i] < 0xFF)
                    compA = (byte)(compA * previousOutput[variableID + i] + 0xFF >> 8);

                // Each channel takes one of three formulas: the first when the scaled source
                // channel is below half the source alpha, the second when the backdrop channel is
                // at most one eighth of backdrop alpha, otherwise the third. Each formula adds
                // compRA * (1 - bAA) and bRA * (1 - compAA), and both terms vanish when both
                // alphas are 1. Opaque example: backdrop red 128 and source red 64 take the first
                // branch, giving 0.502 * (1 + 0.498 * (0.502 - 1)), about 0.377, which is stored
                // as 96.
                if (2.0 * compRA < compAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else if (8.0 * bRA <= bAA)
                {
                    // The middle branch multiplies the first branch's adjustment by (3 - 8 * bRA /
                    // bAA), which is 3 at a zero backdrop and 2 at the one-eighth threshold.
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA) * (3.0 - 8.0 * bRA / bAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else
                {
                    // The last branch uses the square root of the backdrop ratio; sqrt(bRA / bAA)
                    // * bAA - bRA is not negative whenever bRA <= bAA.
                    bRA = bRA * compAA + (Math.Sqrt(bRA / bAA) * bAA - bRA) * (2.0 * compRA - compAA) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }

                // Green repeats the red logic with its own values. The branch is chosen per
                // channel, so the channels of one pixel can take different formulas.
                if (2.0 * compGA < compAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else if (8.0 * bGA <= bAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA) * (3.0 - 8.0 * bGA / bAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else
                {
                    bGA = bGA * compAA + (Math.Sqrt(bGA / bAA) * bAA - bGA) * (2.0 * compGA - compAA) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }

                // Blue follows the same three-way choice.
                if (2.0 * compBA < compAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else if (8.0 * bBA <= bAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA) * (3.0 - 8.0 * bBA / bAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else
                {
                    bBA = bBA * compAA + (Math.Sqrt(bBA / bAA) * bAA - bBA) * (2.0 * compBA - compAA) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }

                // Adding 0.5 before the byte cast rounds to the nearest value instead of
                // truncating: 96.25 gives 96 and 96.6 gives 97.
                bR = (byte)(bRA * 255.0 + 0.5);
                bG = (byte)(bGA * 255.0 + 0.5);
                bB = (byte)(bBA * 255.0 + 0.5);

                // Result alpha is a + b - a*b/255, using the same shift approximation. For a = b =
                // 128 this gives 256 - 64 = 192, and a source alpha of 255 always yields 255.
                bA = (byte)(compA + bA - (compA * bA + 0xFF >> 8));

                // Repacked as ARGB. An alpha of 128 or more sets the sign bit, so the stored int
                // is negative but keeps the same bit pattern.
                dataEnabled[wrapperDisposed + i] = (bA << 24) | (bR << 16) | (bG << 8) | bB;
            }
        }

        /// <summary>
        /// Same blend, but one constant ARGB colour in wrapperList is the source for every pixel;
        /// address is the coverage array and previousOutput is its offset.
        /// </summary>
        internal override void ReduceTreeNode(int[] dataEnabled, int wrapperDisposed, int wrapperHandle, int wrapperList, byte[] address, int previousOutput)
        {
            int i;
            byte bA, bR, bG, bB;
            // The constant source is unpacked once, before the loop.
            byte compA = (byte)(wrapperList >> 24 & 255);
            byte compR = (byte)(wrapperList >> 16 & 255);
            byte compG = (byte)(wrapperList >> 8 & 255);
            byte compB = (byte)(wrapperList & 255);
            // The coverage byte for pixel i is address[previousOutput + i].
            for (i = 0; i < wrapperHandle; i++) {
                if (address[previousOutput + i] == 0)
                    continue;
                double compRA = compR * address[previousOutput + i] / (255.0 * 255.0);
                double compGA = compG * address[previousOutput + i] / (255.0 * 255.0);
                double compBA = compB * address[previousOutput + i] / (255.0 * 255.0);
                double compAA = compA * address[previousOutput + i] / (255.0 * 255.0);

                if (compAA <= 0)
                    continue;

                bA = (byte)(dataEnabled[wrapperDisposed + i] >> 24 & 255);
                bR = (byte)(dataEnabled[wrapperDisposed + i] >> 16 & 255);
                bG = (byte)(dataEnabled[wrapperDisposed + i] >> 8 & 255);
                bB = (byte)(dataEnabled[wrapperDisposed + i] & 255);

                double bRA = bR / 255.0;
                double bGA = bG / 255.0;
                double bBA = bB / 255.0;
                double bAA = (bA == 0 ? 1 : bA) / 255.0;

                // Coverage scaling goes into a per-pixel copy because compA is loop-invariant
                // here. Scaling compA itself would compound across pixels: at half coverage it
                // would go 255, 128, 64.
                byte srcA = compA;
                if (address[previousOutput + i] < 0xFF)
                    srcA = (byte)(srcA * address[previousOutput + i] + 0xFF >> 8);

                if (2.0 * compRA < compAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else if (8.0 * bRA <= bAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA) * (3.0 - 8.0 * bRA / bAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else
                {
                    bRA = bRA * compAA + (Math.Sqrt(bRA / bAA) * bAA - bRA) * (2.0 * compRA - compAA) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }

                if (2.0 * compGA < compAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else if (8.0 * bGA <= bAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA) * (3.0 - 8.0 * bGA / bAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else
                {
                    bGA = bGA * compAA + (Math.Sqrt(bGA / bAA) * bAA - bGA) * (2.0 * compGA - compAA) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }

                if (2.0 * compBA < compAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else if (8.0 * bBA <= bAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA) * (3.0 - 8.0 * bBA / bAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else
                {
                    bBA = bBA * compAA + (Math.Sqrt(bBA / bAA) * bAA - bBA) * (2.0 * compBA - compAA) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }

                bR = (byte)(bRA * 255.0 + 0.5);
                bG = (byte)(bGA * 255.0 + 0.5);
                bB = (byte)(bBA * 255.0 + 0.5);

                // Uses srcA, the coverage-scaled copy, not the raw constant alpha.
                bA = (byte)(srcA + bA - (srcA * bA + 0xFF >> 8));

                dataEnabled[wrapperDisposed + i] = (bA << 24) | (bR << 16) | (bG << 8) | bB;
            }
        }

        /// <summary>
        /// Byte-buffer form: destination and source each hold 4 bytes per pixel in blue, green,
        /// red, alpha order, so pixel i starts at offset + 4 * i; the coverage array still has one
        /// byte per pixel.
        /// </summary>
        internal override void ReduceTreeNode(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, byte[] wrapperList, int address, byte[] previousOutput, int variableID)
        {
            int i;
            byte bA, bR, bG, bB;
            byte compA, compR, compG, compB;
            for (i = 0; i < wrapperHandle; i++) {
                if (previousOutput[variableID + i] == 0)
                    continue;
                compB = wrapperList[address + 4 * i];
                compG = wrapperList[address + 4 * i + 1];
                compR = wrapperList[address + 4 * i + 2];
                compA = wrapperList[address + 4 * i + 3];
                double compRA = compR * previousOutput[variableID + i] / (255.0 * 255.0);
                double compGA = compG * previousOutput[variableID + i] / (255.0 * 255.0);
                double compBA = compB * previousOutput[variableID + i] / (255.0 * 255.0);
                double compAA = compA * previousOutput[variableID + i] / (255.0 * 255.0);

                if (compAA <= 0)
                    continue;

                // The destination is read in the same B, G, R, A byte order as the source.
                bA = dataEnabled[wrapperDisposed + 4 * i + 3];
                bR = dataEnabled[wrapperDisposed + 4 * i + 2];
                bG = dataEnabled[wrapperDisposed + 4 * i + 1];
                bB = dataEnabled[wrapperDisposed + 4 * i];

                double bRA = bR / 255.0;
                double bGA = bG / 255.0;
                double bBA = bB / 255.0;
                double bAA = (bA == 0 ? 1 : bA) / 255.0;

                if (previousOutput[variableID + i] < 0xFF)
                    compA = (byte)(compA * previousOutput[variableID + i] + 0xFF >> 8);

                if (2.0 * compRA < compAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else if (8.0 * bRA <= bAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA) * (3.0 - 8.0 * bRA / bAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else
                {
                    bRA = bRA * compAA + (Math.Sqrt(bRA / bAA) * bAA - bRA) * (2.0 * compRA - compAA) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }

                if (2.0 * compGA < compAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else if (8.0 * bGA <= bAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA) * (3.0 - 8.0 * bGA / bAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else
                {
                    bGA = bGA * compAA + (Math.Sqrt(bGA / bAA) * bAA - bGA) * (2.0 * compGA - compAA) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }

                if (2.0 * compBA < compAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else if (8.0 * bBA <= bAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA) * (3.0 - 8.0 * bBA / bAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else
                {
                    bBA = bBA * compAA + (Math.Sqrt(bBA / bAA) * bAA - bBA) * (2.0 * compBA - compAA) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }

                bR = (byte)(bRA * 255.0 + 0.5);
                bG = (byte)(bGA * 255.0 + 0.5);
                bB = (byte)(bBA * 255.0 + 0.5);

                bA = (byte)(compA + bA - (compA * bA + 0xFF >> 8));

                // Written back in the same B, G, R, A order it was read in.
                dataEnabled[wrapperDisposed + 4 * i] = bB;
                dataEnabled[wrapperDisposed + 4 * i + 1] = bG;
                dataEnabled[wrapperDisposed + 4 * i + 2] = bR;
                dataEnabled[wrapperDisposed + 4 * i + 3] = bA;
            }
        }

        /// <summary>
        /// Constant ARGB colour blended into a 4-byte-per-pixel destination. Unlike the
        /// array-source byte overload, the destination here is read and written as red, green,
        /// blue, alpha.
        /// </summary>
        internal override void ReduceTreeNode(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, int wrapperList, byte[] address, int previousOutput)
        {
            int i;
            byte bA, bR, bG, bB;
            byte compA = (byte)(wrapperList >> 24 & 255);
            byte compR = (byte)(wrapperList >> 16 & 255);
            byte compG = (byte)(wrapperList >> 8 & 255);
            byte compB = (byte)(wrapperList & 255);
            for (i = 0; i < wrapperHandle; i++) {
                if (address[previousOutput + i] == 0)
                    continue;
                double compRA = compR * address[previousOutput + i] / (255.0 * 255.0);
                double compGA = compG * address[previousOutput + i] / (255.0 * 255.0);
                double compBA = compB * address[previousOutput + i] / (255.0 * 255.0);
                double compAA = compA * address[previousOutput + i] / (255.0 * 255.0);

                if (compAA <= 0)
                    continue;

                bA = dataEnabled[wrapperDisposed + 4 * i + 3];
                bR = dataEnabled[wrapperDisposed + 4 * i];
                bG = dataEnabled[wrapperDisposed + 4 * i + 1];
                bB = dataEnabled[wrapperDisposed + 4 * i + 2];

                double bRA = bR / 255.0;
                double bGA = bG / 255.0;
                double bBA = bB / 255.0;
                double bAA = (bA == 0 ? 1 : bA) / 255.0;

                // As in the int-buffer constant overload, a per-pixel copy keeps the constant
                // compA from being scaled again on every pixel.
                byte srcA = compA;
                if (address[previousOutput + i] < 0xFF)
                    srcA = (byte)(srcA * address[previousOutput + i] + 0xFF >> 8);

                if (2.0 * compRA < compAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else if (8.0 * bRA <= bAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA) * (3.0 - 8.0 * bRA / bAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else
                {
                    bRA = bRA * compAA + (Math.Sqrt(bRA / bAA) * bAA - bRA) * (2.0 * compRA - compAA) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }

                if (2.0 * compGA < compAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else if (8.0 * bGA <= bAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA) * (3.0 - 8.0 * bGA / bAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else
                {
                    bGA = bGA * compAA + (Math.Sqrt(bGA / bAA) * bAA - bGA) * (2.0 * compGA - compAA) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }

                if (2.0 * compBA < compAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else if (8.0 * bBA <= bAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA) * (3.0 - 8.0 * bBA / bAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else
                {
                    bBA = bBA * compAA + (Math.Sqrt(bBA / bAA) * bAA - bBA) * (2.0 * compBA - compAA) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }

                bR = (byte)(bRA * 255.0 + 0.5);
                bG = (byte)(bGA * 255.0 + 0.5);
                bB = (byte)(bBA * 255.0 + 0.5);

                bA = (byte)(srcA + bA - (srcA * bA + 0xFF >> 8));

                // Stored back in R, G, B, A order, matching how it was read.
                dataEnabled[wrapperDisposed + 4 * i] = bR;
                dataEnabled[wrapperDisposed + 4 * i + 1] = bG;
                dataEnabled[wrapperDisposed + 4 * i + 2] = bB;
                dataEnabled[wrapperDisposed + 4 * i + 3] = bA;
            }
        }

        /// <summary>
        /// Blends a BGRA byte source, weighted by coverage, into a destination of 3 bytes per pixel
        /// (blue, green, red) that has no alpha channel; pixel i starts at wrapperDisposed + 3 * i.
        /// </summary>
        internal override void BatchBuildStub(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, byte[] wrapperList, int address, byte[] previousOutput, int variableID)
        {
            int i;
            byte bA, bR, bG, bB;
            byte compA, compR, compG, compB;
            for (i = 0; i < wrapperHandle; i++) {
                if (previousOutput[variableID + i] == 0)
                    continue;
                compB = wrapperList[address + 4 * i];
                compG = wrapperList[address + 4 * i + 1];
                compR = wrapperList[address + 4 * i + 2];
                compA = wrapperList[address + 4 * i + 3];
                double compRA = compR * previousOutput[variableID + i] / (255.0 * 255.0);
                double compGA = compG * previousOutput[variableID + i] / (255.0 * 255.0);
                double compBA = compB * previousOutput[variableID + i] / (255.0 * 255.0);
                double compAA = compA * previousOutput[variableID + i] / (255.0 * 255.0);

                if (compAA <= 0)
                    continue;

                bB = dataEnabled[wrapperDisposed + 3 * i];
                bG = dataEnabled[wrapperDisposed + 3 * i + 1];
                bR = dataEnabled[wrapperDisposed + 3 * i + 2];
                // With no stored alpha the backdrop is taken as opaque, so bAA is 1 and the compRA
                // * (1 - bAA) terms drop out; each channel is then the branch formula plus bRA *
                // (1 - compAA).
                bA = 255;

                double bRA = bR / 255.0;
                double bGA = bG / 255.0;
                double bBA = bB / 255.0;
                double bAA = (bA == 0 ? 1 : bA) / 255.0;

                if (previousOutput[variableID + i] < 0xFF)
                    compA = (byte)(compA * previousOutput[variableID + i] + 0xFF >> 8);

                if (2.0 * compRA < compAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else if (8.0 * bRA <= bAA)
                {
                    bRA = bRA * (compAA + (1 - bRA / bAA) * (2.0 * compRA - compAA) * (3.0 - 8.0 * bRA / bAA)) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }
                else
                {
                    bRA = bRA * compAA + (Math.Sqrt(bRA / bAA) * bAA - bRA) * (2.0 * compRA - compAA) + compRA * (1 - bAA) + bRA * (1 - compAA);
                }

                if (2.0 * compGA < compAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else if (8.0 * bGA <= bAA)
                {
                    bGA = bGA * (compAA + (1 - bGA / bAA) * (2.0 * compGA - compAA) * (3.0 - 8.0 * bGA / bAA)) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }
                else
                {
                    bGA = bGA * compAA + (Math.Sqrt(bGA / bAA) * bAA - bGA) * (2.0 * compGA - compAA) + compGA * (1 - bAA) + bGA * (1 - compAA);
                }

                if (2.0 * compBA < compAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else if (8.0 * bBA <= bAA)
                {
                    bBA = bBA * (compAA + (1 - bBA / bAA) * (2.0 * compBA - compAA) * (3.0 - 8.0 * bBA / bAA)) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }
                else
                {
                    bBA = bBA * compAA + (Math.Sqrt(bBA / bAA) * bAA - bBA) * (2.0 * compBA - compAA) + compBA * (1 - bAA) + bBA * (1 - compAA);
                }

                bR = (byte)(bRA * 255.0 + 0.5);
                bG = (byte)(bGA * 255.0 + 0.5);
                bB = (byte)(bBA * 255.0 + 0.5);

                // Only the three colour bytes are written back; no alpha result is stored.
                dataEnabled[wrapperDisposed + 3 * i] = bB;
                dataEnabled[wrapperDisposed + 3 * i + 1] = bG;
                dataEnabled[wrapperDisposed + 3 * i + 2] = bR;
            }
        }
    }
}
