/*
 * Blends source pixels into a destination buffer in place with a difference-style rule. Each
 * channel becomes the sum of the two values minus twice the smaller alpha-weighted product, and
 * alpha becomes the union of the two alphas. The four CloseDisk overrides of ConnectionResolver
 * differ only in storage: packed 32-bit ints (alpha in the top byte, then red, green, blue) or
 * byte buffers of four bytes per pixel in R, G, B, A order, fed from a source array or one solid
 * colour. Each pixel is gated by a one-byte mask. A mask below 255 scales source colour and alpha,
 * and a zero mask or zero scaled alpha leaves the destination pixel alone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Ink;
using MivaFen.Wpf;

namespace SeldaZo
{
    /// <summary>
    /// Provides behavior for the Difference blend mode.
    /// </summary>
    class PartitionStream : ConnectionResolver
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PartitionStream()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// lastPropStore and userDataSet are the destination and its first index, and nextFilter is
        /// the pixel count. generatorID and variableLength are the source and its first index, and
        /// previousLog and categoryAvailable the mask and its first index; each advances one
        /// element per pixel.
        /// </summary>
        internal override void CloseDisk(int[] lastPropStore, int userDataSet, int nextFilter, int[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                // A zero mask byte skips the pixel entirely.
                if (previousLog[categoryAvailable + index] != 0)
                {
                    // The & 0xFF after each shift drops the sign bits that an alpha of 128 or more
                    // brings into the arithmetic shift.
                    a2 = (byte)((generatorID[variableLength + index] >> 24) & 0xFF);
                    r2 = (byte)((generatorID[variableLength + index] >> 16) & 0xFF);
                    g2 = (byte)((generatorID[variableLength + index] >> 8) & 0xFF);
                    b2 = (byte)(generatorID[variableLength + index] & 0xFF);
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        // (x * m + 255) >> 8 approximates x * m / 255 and returns x unchanged at m
                        // = 255. Colour is scaled along with alpha; for example, r2 = 200 and m =
                        // 64 give (12800 + 255) >> 8 = 50.
                        r2 = (byte)(((r2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        g2 = (byte)(((g2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        b2 = (byte)(((b2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    // A source that is transparent after masking leaves the destination as it was.
                    if (a2 != 0)
                    {
                        a1 = (byte)((lastPropStore[userDataSet + index] >> 24) & 0xFF);
                        r1 = (byte)((lastPropStore[userDataSet + index] >> 16) & 0xFF);
                        g1 = (byte)((lastPropStore[userDataSet + index] >> 8) & 0xFF);
                        b1 = (byte)(lastPropStore[userDataSet + index] & 0xFF);

                        // Each side's colour is weighted by the other side's alpha, and the
                        // smaller product is subtracted twice. With both opaque, r1 = 200 and r2 =
                        // 100: Math.Min(25500, 51000) = 25500 and (51000 + 255) >> 8 = 200, so 100
                        // + 200 - 200 = 100, the absolute difference.
                        r1 = (byte)((r2 + r1 - (((2 * Math.Min((r2 * a1), (r1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        g1 = (byte)((g2 + g1 - (((2 * Math.Min((g2 * a1), (g1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        b1 = (byte)((b2 + b1 - (((2 * Math.Min((b2 * a1), (b1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        // Union of the two alphas, a2 + a1 - a2*a1/255; 128 and 128 give 192. It
                        // must follow the colour lines, since those read the original a1.
                        a1 = (byte)((a2 + a1 - (((a2 * a1)             + 0xFF) >> 8)) & 0xFF);

                        // Repacked in the same layout it was read from.
                        lastPropStore[userDataSet + index] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    }
                }
            }
        }


        /// <summary>
        /// Solid-colour variant: generatorID holds one packed colour, variableLength is the mask
        /// array and previousLog the mask's first index.
        /// </summary>
        internal override void CloseDisk(int[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    // Re-read every pixel because the mask step below scales a2, r2, g2 and b2 in
                    // place, and one pixel's scaling must not carry into the next.
                    a2 = (byte)((generatorID >> 24) & 0xFF);
                    r2 = (byte)((generatorID >> 16) & 0xFF);
                    g2 = (byte)((generatorID >> 8) & 0xFF);
                    b2 = (byte)(generatorID & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        r2 = (byte)(((r2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                        g2 = (byte)(((g2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                        b2 = (byte)(((b2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        a1 = (byte)((lastPropStore[userDataSet + index] >> 24) & 0xFF);
                        r1 = (byte)((lastPropStore[userDataSet + index] >> 16) & 0xFF);
                        g1 = (byte)((lastPropStore[userDataSet + index] >> 8) & 0xFF);
                        b1 = (byte)(lastPropStore[userDataSet + index] & 0xFF);

                        r1 = (byte)((r2 + r1 - (((2 * Math.Min((r2 * a1), (r1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        g1 = (byte)((g2 + g1 - (((2 * Math.Min((g2 * a1), (g1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        b1 = (byte)((b2 + b1 - (((2 * Math.Min((b2 * a1), (b1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        a1 = (byte)((a2 + a1 - (((a2 * a1)             + 0xFF) >> 8)) & 0xFF);

                        lastPropStore[userDataSet + index] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    }
                }
            }
        }


        /// <summary>
        /// Byte buffers with four bytes per pixel in R, G, B, A order: source and destination
        /// advance by 4 * index, the mask by one byte.
        /// </summary>
        internal override void CloseDisk(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    // Alpha is the fourth byte here rather than the top byte of an int.
                    r2 = generatorID[variableLength + 4 * index];
                    g2 = generatorID[variableLength + 4 * index + 1];
                    b2 = generatorID[variableLength + 4 * index + 2];
                    a2 = generatorID[variableLength + 4 * index + 3];
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        r2 = (byte)(((r2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        g2 = (byte)(((g2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        b2 = (byte)(((b2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        r1 = lastPropStore[userDataSet + 4 * index];
                        g1 = lastPropStore[userDataSet + 4 * index + 1];
                        b1 = lastPropStore[userDataSet + 4 * index + 2];
                        a1 = lastPropStore[userDataSet + 4 * index + 3];

                        // Same difference rule as the int overloads, applied one byte per channel.
                        r1 = (byte)((r2 + r1 - (((2 * Math.Min((r2 * a1), (r1 * a2)))     + 0xFF) >> 8)) & 0xFF);
                        g1 = (byte)((g2 + g1 - (((2 * Math.Min((g2 * a1), (g1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        b1 = (byte)((b2 + b1 - (((2 * Math.Min((b2 * a1), (b1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        // The operands are written in the other order than in the int overloads,
                        // with the same result, since the union formula is symmetric.
                        a1 = (byte)((a1 + a2 - (((a1 * a2)             + 0xFF) >> 8)) & 0xFF);

                        lastPropStore[userDataSet + 4 * index] = r1;
                        lastPropStore[userDataSet + 4 * index + 1] = g1;
                        lastPropStore[userDataSet + 4 * index + 2] = b1;
                        lastPropStore[userDataSet + 4 * index + 3] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// A solid packed colour, with alpha in the high byte, is blended into an R, G, B, A byte
        /// buffer; variableLength is the mask and previousLog its first index.
        /// </summary>
        internal override void CloseDisk(byte[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    // Unpacked for each pixel because the mask scaling below overwrites these
                    // values.
                    a2 = (byte)((generatorID >> 24) & 0xFF);
                    r2 = (byte)((generatorID >> 16) & 0xFF);
                    g2 = (byte)((generatorID >> 8) & 0xFF);
                    b2 = (byte)(generatorID & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        r2 = (byte)(((r2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                        g2 = (byte)(((g2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                        b2 = (byte)(((b2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        r1 = lastPropStore[userDataSet + 4 * index];
                        g1 = lastPropStore[userDataSet + 4 * index + 1];
                        b1 = lastPropStore[userDataSet + 4 * index + 2];
                        a1 = lastPropStore[userDataSet + 4 * index + 3];

                        r1 = (byte)((r2 + r1 - (((2 * Math.Min((r2 * a1), (r1 * a2)))     + 0xFF) >> 8)) & 0xFF);
                        g1 = (byte)((g2 + g1 - (((2 * Math.Min((g2 * a1), (g1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        b1 = (byte)((b2 + b1 - (((2 * Math.Min((b2 * a1), (b1 * a2))) + 0xFF) >> 8)) & 0xFF);
                        a1 = (byte)((a1 + a2 - (((a1 * a2)             + 0xFF) >> 8)) & 0xFF);

                        lastPropStore[userDataSet + 4 * index] = r1;
                        lastPropStore[userDataSet + 4 * index + 1] = g1;
                        lastPropStore[userDataSet + 4 * index + 2] = b1;
                        lastPropStore[userDataSet + 4 * index + 3] = a1;
                    }
                }
            }
        }

        #endregion
    }
}
