/*
 * Blends source pixels into a destination buffer in place, one pixel at a time, with an
 * exclusion-style rule on each colour channel and a union of the two alphas. The four CloseDisk
 * overrides of ConnectionResolver differ only in storage. Pixels are either packed 32-bit ints
 * (alpha in the top byte, then red, green, blue) or byte buffers of four bytes per pixel in R, G,
 * B, A order, and the source is either a per-pixel array or one solid colour. Each overload walks
 * nextFilter pixels and reads a one-byte mask per pixel, scaling source colour and alpha when the
 * mask is below 255. A zero mask or a zero scaled alpha leaves the destination pixel unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Ink;
using MivaFen.Wpf;

namespace SeldaZo
{
    /// <summary>
    /// Provides behavior for the Exclusion blend mode.
    /// </summary>
    class PartitionScope : ConnectionResolver
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PartitionScope()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blends nextFilter packed int pixels from generatorID, starting at variableLength, into
        /// lastPropStore starting at userDataSet, gated by mask bytes in previousLog starting at
        /// categoryAvailable. All three arrays advance one element per pixel, so each needs at
        /// least its offset plus nextFilter entries.
        /// </summary>
        internal override void CloseDisk(int[] lastPropStore, int userDataSet, int nextFilter, int[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                // A zero mask byte leaves the destination pixel untouched, so masked-out pixels
                // cost only this check.
                if (previousLog[categoryAvailable + index] != 0)
                {
                    // An alpha of 128 or more sets the int's sign bit, and the arithmetic right
                    // shift then fills with ones, so the & 0xFF is needed to keep just the wanted
                    // byte.
                    a2 = (byte)((generatorID[variableLength + index] >> 24) & 0xFF);
                    r2 = (byte)((generatorID[variableLength + index] >> 16) & 0xFF);
                    g2 = (byte)((generatorID[variableLength + index] >> 8) & 0xFF);
                    b2 = (byte)(generatorID[variableLength + index] & 0xFF);
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        // (x * m + 255) >> 8 approximates x * m / 255; for example, x = 200 and m
                        // = 128 give (25600 + 255) >> 8 = 100. At m = 255 it returns x unchanged,
                        // so skipping the block at full coverage changes no result. Colour and
                        // alpha are both scaled.
                        r2 = (byte)(((r2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        g2 = (byte)(((g2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        b2 = (byte)(((b2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    // A source that is fully transparent after masking leaves the destination as
                    // it was.
                    if (a2 != 0)
                    {
                        a1 = (byte)((lastPropStore[userDataSet + index] >> 24) & 0xFF);
                        r1 = (byte)((lastPropStore[userDataSet + index] >> 16) & 0xFF);
                        g1 = (byte)((lastPropStore[userDataSet + index] >> 8) & 0xFF);
                        b1 = (byte)(lastPropStore[userDataSet + index] & 0xFF);
                        
                        // In the channel formula below, the a1 and f1 terms add up to 255 * r2 and
                        // the a2 and f2 terms to 255 * r1, so the alphas cancel. Each channel
                        // becomes (255*r1 + 255*r2 - 2*r1*r2 + 255) >> 8, about r1 + r2 -
                        // 2*r1*r2/255.
                        byte f1 = (byte)((255 - a1));
                        byte f2 = (byte)((255 - a2));
                        
                        // Worked cases: r1 = 255 with r2 = 0 gives (65025 + 255) >> 8 = 255, and
                        // r1 = r2 = 128 gives (32512 + 255) >> 8 = 127. The value stays within
                        // 0..255, so the byte cast drops no bits.
                        r1 = (byte)((((r2 * a1) + (r1 * a2) - ((2 * r2 * r1)) + ((r2 * f1) + (r1 * f2)))    + 0xFF) >> 8);
                        g1 = (byte)((((g2 * a1) + (g1 * a2) - ((2 * g2 * g1)) + ((g2 * f1) + (g1 * f2)))    + 0xFF) >> 8);
                        b1 = (byte)((((b2 * a1) + (b1 * a2) - ((2 * b2 * b1)) + ((b2 * f1) + (b1 * f2)))    + 0xFF) >> 8);

                        // Result alpha is a2 + a1 - a2*a1/255, the union of both coverages. For
                        // example, a1 = a2 = 128 gives 256 - ((16384 + 255) >> 8) = 192, and two
                        // opaque alphas give 255. It comes after the colour lines, which still
                        // read the destination's original a1.
                        a1 = (byte)((a2 + a1 - (((a2 * a1)             + 0xFF) >> 8)) & 0xFF);

                        // Repacked in the layout it was read from; an alpha of 128 or more makes
                        // the int negative, which the & 0xFF on each read undoes.
                        lastPropStore[userDataSet + index] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    }
                }
            }
        }


        /// <summary>
        /// Same blend with one solid colour instead of a source array. Here generatorID is the
        /// packed colour, variableLength the mask array and previousLog the mask's first index.
        /// </summary>
        internal override void CloseDisk(int[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    // The colour is unpacked again for each pixel because the mask scaling below
                    // overwrites a2, r2, g2 and b2 in place.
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

                        byte f1 = (byte)((255 - a1));
                        byte f2 = (byte)((255 - a2));
                        
                        r1 = (byte)((((r2 * a1) + (r1 * a2) - ((2 * r2 * r1)) + ((r2 * f1) + (r1 * f2)))    + 0xFF) >> 8);
                        g1 = (byte)((((g2 * a1) + (g1 * a2) - ((2 * g2 * g1)) + ((g2 * f1) + (g1 * f2)))    + 0xFF) >> 8);
                        b1 = (byte)((((b2 * a1) + (b1 * a2) - ((2 * b2 * b1)) + ((b2 * f1) + (b1 * f2)))    + 0xFF) >> 8);

                        a1 = (byte)((a2 + a1 - (((a2 * a1)             + 0xFF) >> 8))  & 0xFF);

                        lastPropStore[userDataSet + index] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    }
                }
            }
        }


        /// <summary>
        /// Byte-buffer form: source and destination store four bytes per pixel in R, G, B, A order
        /// and advance by 4 * index, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void CloseDisk(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    // Alpha is the fourth byte here, not the high byte as in the packed int form.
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
                        // The destination is read in the same R, G, B, A order it is written back
                        // in below.
                        r1 = lastPropStore[userDataSet + 4 * index];
                        g1 = lastPropStore[userDataSet + 4 * index + 1];
                        b1 = lastPropStore[userDataSet + 4 * index + 2];
                        a1 = lastPropStore[userDataSet + 4 * index + 3];

                        byte f1 = (byte)((255 - a1));
                        byte f2 = (byte)((255 - a2));

                        r1 = (byte)((((r2 * a1) + (r1 * a2) - ((2 * r2 * r1)) + ((r2 * f1) + (r1 * f2)))    + 0xFF) >> 8);
                        g1 = (byte)((((g2 * a1) + (g1 * a2) - ((2 * g2 * g1)) + ((g2 * f1) + (g1 * f2)))    + 0xFF) >> 8);
                        b1 = (byte)((((b2 * a1) + (b1 * a2) - ((2 * b2 * b1)) + ((b2 * f1) + (b1 * f2)))    + 0xFF) >> 8);
                        
                        a1 = (byte)((a2 + a1 - (((a2 * a1)             + 0xFF) >> 8)) & 0xFF);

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
                    // Unpacked per pixel because the mask step below overwrites these four values.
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

                        byte f1 = (byte)((255 - a1));
                        byte f2 = (byte)((255 - a2));

                        r1 = (byte)((((r2 * a1) + (r1 * a2) - ((2 * r2 * r1)) + ((r2 * f1) + (r1 * f2)))    + 0xFF) >> 8);
                        g1 = (byte)((((g2 * a1) + (g1 * a2) - ((2 * g2 * g1)) + ((g2 * f1) + (g1 * f2)))    + 0xFF) >> 8);
                        b1 = (byte)((((b2 * a1) + (b1 * a2) - ((2 * b2 * b1)) + ((b2 * f1) + (b1 * f2)))    + 0xFF) >> 8);
                        
                        a1 = (byte)((a2 + a1 - (((a2 * a1)             + 0xFF) >> 8)) & 0xFF);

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
