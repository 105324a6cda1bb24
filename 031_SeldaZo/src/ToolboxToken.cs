/*
 * Blends source pixels into a destination buffer in place with a multiply-style rule. Source
 * colour is premultiplied by its mask-scaled alpha and destination colour by its own alpha. Each
 * channel becomes (cs*cd + cs*(255 - ad) + cd*(255 - as) + 255) >> 8, so opaque pairs reduce to
 * about cs*cd/255 and transparent parts let the other side show through. Overloads cover packed
 * 32-bit ints and R, G, B, A byte buffers (CloseDisk), three-byte RGB buffers treated as opaque
 * (CleanFunction), one-byte gray buffers (ExtractEditor) and two-byte gray-plus-alpha buffers
 * (FindCommand). Each takes either a per-pixel source array or one solid packed colour. The mask
 * scales only the source alpha, and a zero mask or zero scaled alpha leaves the destination pixel
 * unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Ink;
using MivaFen.Wpf;

namespace SeldaZo
{
    /// <summary>
    /// Provides behavior for the Multiply blend mode.
    /// </summary>
    class ToolboxToken : ConnectionResolver
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ToolboxToken()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Destination lastPropStore starts at userDataSet, source generatorID at variableLength
        /// and mask previousLog at categoryAvailable, all one element per pixel for nextFilter
        /// pixels. The ints hold alpha in the top byte, then red, green, blue.
        /// </summary>
        internal override void CloseDisk(int[] lastPropStore, int userDataSet, int nextFilter, int[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2, cr, cg, cb;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    a2 = (byte)((generatorID[variableLength + index] >> 24) & 0xFF);
                    r2 = (byte)((generatorID[variableLength + index] >> 16) & 0xFF);
                    g2 = (byte)((generatorID[variableLength + index] >> 8) & 0xFF);
                    b2 = (byte)(generatorID[variableLength + index] & 0xFF);
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        // Only alpha is scaled by the mask, because the colour is weighted by this
                        // alpha in the premultiply step that follows. (a2 * m + 255) >> 8 is
                        // roughly a2 * m / 255; for example, 255 with m = 128 gives 128.
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        // Premultiplied source colour; for example, r2 = 100 with a2 = 128 gives
                        // (12800 + 255) >> 8 = 50.
                        cr = (byte)(((r2 * a2) + 0xFF) >> 8);
                        cg = (byte)(((g2 * a2) + 0xFF) >> 8);
                        cb = (byte)(((b2 * a2) + 0xFF) >> 8);

                        a1 = (byte)((lastPropStore[userDataSet + index] >> 24) & 0xFF);
                        r1 = (byte)((lastPropStore[userDataSet + index] >> 16) & 0xFF);
                        g1 = (byte)((lastPropStore[userDataSet + index] >> 8) & 0xFF);
                        b1 = (byte)(lastPropStore[userDataSet + index] & 0xFF);

                        // A destination with zero alpha skips the mix and takes the source in the
                        // else branch.
                        if (a1 != 0)
                        {
                            // The destination is premultiplied by its own alpha so both operands
                            // are on the same scale.
                            r1 = (byte)(((r1 * a1) + 0xFF) >> 8);
                            g1 = (byte)(((g1 * a1) + 0xFF) >> 8);
                            b1 = (byte)(((b1 * a1) + 0xFF) >> 8);

                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            // Worked case, both opaque, r1 = 200, r2 = 100: cr = 100,
                            // premultiplied r1 = 200 and f1 = f2 = 0, so (20000 + 255) >> 8 = 79,
                            // close to 200 * 100 / 255. With premultiplied inputs the sum stays at
                            // most 255 * 255, so the byte cast loses nothing.
                            r1 = (byte)((((cr * r1) + (cr * f1) + (r1 * f2)) + 0xFF) >> 8);
                            g1 = (byte)((((cg * g1) + (cg * f1) + (g1 * f2)) + 0xFF) >> 8);
                            b1 = (byte)((((cb * b1) + (cb * f1) + (b1 * f2)) + 0xFF) >> 8);
                            // Union alpha a2 + a1 - a2*a1/255, computed after the colour lines,
                            // which still need the old a1.
                            a1 = (byte)((a2 + a1 - (((a2 * a1) + 0xFF) >> 8)) & 0xFF);
                        }
                        else
                        {
                            // The source's unpremultiplied colour and its mask-scaled alpha are
                            // copied over.
                            r1 = r2;
                            g1 = g2;
                            b1 = b2;
                            a1 = (byte)(a2 & 0xFF);
                        }

                        // Repacked in the layout it was read from.
                        lastPropStore[userDataSet + index] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    }
                }
            }
        }
        /// <summary>
        /// One solid packed colour is blended through the mask array variableLength, which is read
        /// from index previousLog.
        /// </summary>
        internal override void CloseDisk(int[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            // The colour bytes never change, so they are unpacked once before the loop. Only alpha
            // is altered by the mask, so it is re-read per pixel.
            byte r3 = (byte)((generatorID >> 16) & 0xFF);
            byte g3 = (byte)((generatorID >> 8) & 0xFF);
            byte b3 = (byte)(generatorID & 0xFF);

            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    a2 = (byte)((generatorID >> 24) & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        // Here r2, g2 and b2 hold the premultiplied source colour, the role that
                        // cr, cg and cb play in the array overload.
                        r2 = (byte)(((r3 * a2) + 0xFF) >> 8);
                        g2 = (byte)(((g3 * a2) + 0xFF) >> 8);
                        b2 = (byte)(((b3 * a2) + 0xFF) >> 8);

                        a1 = (byte)((lastPropStore[userDataSet + index] >> 24) & 0xFF);
                        r1 = (byte)((lastPropStore[userDataSet + index] >> 16) & 0xFF);
                        g1 = (byte)((lastPropStore[userDataSet + index] >> 8) & 0xFF);
                        b1 = (byte)(lastPropStore[userDataSet + index] & 0xFF);
                        if (a1 != 0)
                        {
                            r1 = (byte)(((r1 * a1) + 0xFF) >> 8);
                            g1 = (byte)(((g1 * a1) + 0xFF) >> 8);
                            b1 = (byte)(((b1 * a1) + 0xFF) >> 8);

                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            r1 = (byte)((((r2 * r1) + (r2 * f1) + (r1 * f2)) + 0xFF) >> 8);
                            g1 = (byte)((((g2 * g1) + (g2 * f1) + (g1 * f2)) + 0xFF) >> 8);
                            b1 = (byte)((((b2 * b1) + (b2 * f1) + (b1 * f2)) + 0xFF) >> 8);
                            a1 = (byte)((a2 + a1 - (((a2 * a1) + 0xFF) >> 8)) & 0xFF);
                        }
                        else
                        {
                            // A transparent destination takes the raw colour bytes r3, g3 and b3
                            // and the scaled alpha.
                            r1 = r3;
                            g1 = g3;
                            b1 = b3;
                            a1 = (byte)(a2 & 0xFF);
                        }

                        lastPropStore[userDataSet + index] = (a1 << 24) | (r1 << 16) | (g1 << 8) | b1;
                    }
                }
            }
        }


        /// <summary>
        /// R, G, B, A byte buffers, four bytes per pixel, advancing by 4 * index; the mask still
        /// advances one byte per pixel.
        /// </summary>
        internal override void CloseDisk(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2, cr, cg, cb;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    r2 = generatorID[variableLength + 4 * index];
                    g2 = generatorID[variableLength + 4 * index + 1];
                    b2 = generatorID[variableLength + 4 * index + 2];
                    a2 = generatorID[variableLength + 4 * index + 3];
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        cr = (byte)(((r2 * a2) + 0xFF) >> 8);
                        cg = (byte)(((g2 * a2) + 0xFF) >> 8);
                        cb = (byte)(((b2 * a2) + 0xFF) >> 8);

                        // The same mixing as the int overload, read and written per byte instead
                        // of through shifts.
                        r1 = lastPropStore[userDataSet + 4 * index];
                        g1 = lastPropStore[userDataSet + 4 * index + 1];
                        b1 = lastPropStore[userDataSet + 4 * index + 2];
                        a1 = lastPropStore[userDataSet + 4 * index + 3];

                        if (a1 != 0)
                        {
                            r1 = (byte)(((r1 * a1) + 0xFF) >> 8);
                            g1 = (byte)(((g1 * a1) + 0xFF) >> 8);
                            b1 = (byte)(((b1 * a1) + 0xFF) >> 8);
                            
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            r1 = (byte)((((cr * r1) + (cr * f1) + (r1 * f2)) + 0xFF) >> 8);
                            g1 = (byte)((((cg * g1) + (cg * f1) + (g1 * f2)) + 0xFF) >> 8);
                            b1 = (byte)((((cb * b1) + (cb * f1) + (b1 * f2)) + 0xFF) >> 8);
                            a1 = (byte)((a2 + a1 - (((a2 * a1) + 0xFF) >> 8)) & 0xFF);
                        }
                        else
                        {
                            r1 = r2;
                            g1 = g2;
                            b1 = b2;
                            a1 = (byte)(a2 & 0xFF);
                        }

                        lastPropStore[userDataSet + 4 * index] = r1;
                        lastPropStore[userDataSet + 4 * index + 1] = g1;
                        lastPropStore[userDataSet + 4 * index + 2] = b1;
                        lastPropStore[userDataSet + 4 * index + 3] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// A solid packed colour, with alpha in the top byte, is blended into an R, G, B, A byte
        /// buffer, with variableLength as the mask and previousLog as its first index.
        /// </summary>
        internal override void CloseDisk(byte[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte r1, g1, b1, a1, r2, g2, b2, a2;
            // Unpacked once; a2 is fetched again inside the loop because masking overwrites it.
            byte r3 = (byte)((generatorID >> 16) & 0xFF);
            byte g3 = (byte)((generatorID >> 8) & 0xFF);
            byte b3 = (byte)(generatorID & 0xFF);

            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    a2 = (byte)((generatorID >> 24) & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        r2 = (byte)(((r3 * a2) + 0xFF) >> 8);
                        g2 = (byte)(((g3 * a2) + 0xFF) >> 8);
                        b2 = (byte)(((b3 * a2) + 0xFF) >> 8);

                        r1 = lastPropStore[userDataSet + 4 * index];
                        g1 = lastPropStore[userDataSet + 4 * index + 1];
                        b1 = lastPropStore[userDataSet + 4 * index + 2];
                        a1 = lastPropStore[userDataSet + 4 * index + 3];

                        if (a1 != 0)
                        {
                            r1 = (byte)(((r1 * a1) + 0xFF) >> 8);
                            g1 = (byte)(((g1 * a1) + 0xFF) >> 8);
                            b1 = (byte)(((b1 * a1) + 0xFF) >> 8);
                            
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            r1 = (byte)((((r2 * r1) + (r2 * f1) + (r1 * f2)) + 0xFF) >> 8);
                            g1 = (byte)((((g2 * g1) + (g2 * f1) + (g1 * f2)) + 0xFF) >> 8);
                            b1 = (byte)((((b2 * b1) + (b2 * f1) + (b1 * f2)) + 0xFF) >> 8);
                            a1 = (byte)((a2 + a1 - (((a2 * a1) + 0xFF) >> 8)) & 0xFF);
                        }
                        else
                        {
                            r1 = r3;
                            g1 = g3;
                            b1 = b3;
                            a1 = (byte)(a2 & 0xFF);
                        }

                        lastPropStore[userDataSet + 4 * index] = r1;
                        lastPropStore[userDataSet + 4 * index + 1] = g1;
                        lastPropStore[userDataSet + 4 * index + 2] = b1;
                        lastPropStore[userDataSet + 4 * index + 3] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel (R, G, B) and no alpha, so it is treated as
        /// opaque; the source is R, G, B, A at four bytes per pixel.
        /// </summary>
        internal override void CleanFunction(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte r1, g1, b1, r2, g2, b2, a2, cr, cg, cb;
            // A fixed destination alpha of 255 makes f1 zero, so the cr * f1 terms vanish and no
            // destination premultiply is needed.
            byte a1 = 255;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    r2 = generatorID[variableLength + 4 * index];
                    g2 = generatorID[variableLength + 4 * index + 1];
                    b2 = generatorID[variableLength + 4 * index + 2];
                    a2 = generatorID[variableLength + 4 * index + 3];
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        cr = (byte)(((r2 * a2) + 0xFF) >> 8);
                        cg = (byte)(((g2 * a2) + 0xFF) >> 8);
                        cb = (byte)(((b2 * a2) + 0xFF) >> 8);

                        // r2, g2 and b2 are reused to hold destination channels; the source colour
                        // now lives only in cr, cg and cb.
                        r2 = lastPropStore[userDataSet + 3 * index];
                        g2 = lastPropStore[userDataSet + 3 * index + 1];
                        b2 = lastPropStore[userDataSet + 3 * index + 2];

                        r1 = r2;
                        g1 = g2;
                        b1 = b2;
                        {
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            // Worked case: r1 = 200 with source red 100 at alpha 128 gives cr = 50
                            // and f2 = 127, so (10000 + 25400 + 255) >> 8 = 139, between the
                            // original 200 and the opaque result 79.
                            r1 = (byte)((((cr * r1) + (cr * f1) + (r1 * f2)) + 0xFF) >> 8);
                            g1 = (byte)((((cg * g1) + (cg * f1) + (g1 * f2)) + 0xFF) >> 8);
                            b1 = (byte)((((cb * b1) + (cb * f1) + (b1 * f2)) + 0xFF) >> 8);
                        }

                        // Only colour is written; the destination has no alpha byte to update.
                        lastPropStore[userDataSet + 3 * index] = r1;
                        lastPropStore[userDataSet + 3 * index + 1] = g1;
                        lastPropStore[userDataSet + 3 * index + 2] = b1;
                    }
                }
            }
        }


        /// <summary>
        /// A solid packed colour is blended into a three-byte RGB destination. variableLength is
        /// the mask and previousLog its first index, and the colour's alpha byte is re-read per
        /// pixel for masking.
        /// </summary>
        internal override void CleanFunction(byte[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte a1 = 255;
            byte r1, g1, b1, r2, g2, b2, a2, cr, cg, cb;
            // The colour bytes are constant across pixels and are unpacked once before the loop.
            byte r3 = (byte)((generatorID >> 16) & 0xFF);
            byte g3 = (byte)((generatorID >> 8) & 0xFF);
            byte b3 = (byte)(generatorID & 0xFF);

            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    a2 = (byte)((generatorID >> 24) & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        cr = (byte)(((r3 * a2) + 0xFF) >> 8);
                        cg = (byte)(((g3 * a2) + 0xFF) >> 8);
                        cb = (byte)(((b3 * a2) + 0xFF) >> 8);

                        r2 = lastPropStore[userDataSet + 3 * index];
                        g2 = lastPropStore[userDataSet + 3 * index + 1];
                        b2 = lastPropStore[userDataSet + 3 * index + 2];

                        r1 = r2;
                        g1 = g2;
                        b1 = b2;
                        {
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            r1 = (byte)((((cr * r1) + (cr * f1) + (r1 * f2)) + 0xFF) >> 8);
                            g1 = (byte)((((cg * g1) + (cg * f1) + (g1 * f2)) + 0xFF) >> 8);
                            b1 = (byte)((((cb * b1) + (cb * f1) + (b1 * f2)) + 0xFF) >> 8);
                        }

                        lastPropStore[userDataSet + 3 * index] = r1;
                        lastPropStore[userDataSet + 3 * index + 1] = g1;
                        lastPropStore[userDataSet + 3 * index + 2] = b1;
                    }
                }
            }
        }


        /// <summary>
        /// The one-byte-per-pixel gray destination is treated as opaque. The source holds two bytes
        /// per pixel, gray then alpha, so it advances by 2 * index while destination and mask
        /// advance by one.
        /// </summary>
        internal override void ExtractEditor(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte a1 = 255;
            byte a2, a1g, a2g, cgray;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    a2g = (byte)generatorID[variableLength + 2 * index];
                    a2 = generatorID[variableLength + 2 * index + 1];
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        // Premultiplied source gray, weighted the same way as cr in the RGB forms.
                        cgray = (byte)(((a2g * a2) + 0xFF) >> 8);

                        a1g = lastPropStore[userDataSet + index];
                        {
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            // With f1 = 0 this is (cgray * a1g + a1g * f2 + 255) >> 8; for
                            // example, a1g = 200 with an opaque source gray of 100 gives (20000 +
                            // 255) >> 8 = 79.
                            a1g = (byte)((((cgray * a1g) + (cgray * f1) + (a1g * f2)) + 0xFF) >> 8);
                        }

                        lastPropStore[userDataSet + index] = a1g;
                    }
                }
            }
        }


        /// <summary>
        /// Solid source for a gray destination: gray sits in the low byte of generatorID and alpha
        /// in bits 8 to 15, not in the top byte as in the colour forms. variableLength is the mask
        /// and previousLog its first index.
        /// </summary>
        internal override void ExtractEditor(byte[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte a1 = 255;
            byte a1g, a2;
            byte a2g = (byte)(generatorID & 0xFF);

            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    // Re-read for each pixel because the mask step overwrites a2.
                    a2 = (byte)((generatorID >> 8) & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        byte cgray = (byte)(((a2g * a2) + 0xFF) >> 8);

                        a1g = lastPropStore[userDataSet + index];
                        {
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            a1g = (byte)((((cgray * a1g) + (cgray * f1) + (a1g * f2)) + 0xFF) >> 8);
                        }

                        lastPropStore[userDataSet + index] = a1g;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply blend for gray-with-alpha pixels into a gray-with-alpha destination, both two
        /// bytes per pixel (gray, then alpha). The destination gray is premultiplied by its alpha
        /// before mixing.
        /// </summary>
        internal override void FindCommand(byte[] lastPropStore, int userDataSet, int nextFilter, byte[] generatorID, int variableLength, byte[] previousLog, int categoryAvailable)
        {
            byte a1, a2, a1g, a2g, cgray;
            for (int index = 0; index < nextFilter; index++)
            {
                if (previousLog[categoryAvailable + index] != 0)
                {
                    a2g = (byte)generatorID[variableLength + 2 * index];
                    a2 = generatorID[variableLength + 2 * index + 1];
                    // preprocessing for alpha
                    if (previousLog[categoryAvailable + index] < 255)
                    {
                        a2 = (byte)(((a2 * previousLog[categoryAvailable + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        cgray = (byte)(((a2g * a2) + 0xFF) >> 8);

                        a1g = lastPropStore[userDataSet + 2 * index];
                        a1 = lastPropStore[userDataSet + 2 * index + 1];
                        // There is no zero-alpha branch here. With a1 = 0 the gray becomes 0 and
                        // f1 = 255, so the result is (cgray * 255 + 255) >> 8 = cgray, the
                        // premultiplied source gray, and alpha becomes a2.
                        a1g = (byte)(((a1g * a1) + 0xFF) >> 8);
                        {
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            a1g = (byte)((((cgray * a1g) + (cgray * f1) + (a1g * f2)) + 0xFF) >> 8);
                            // Union of the two alphas, computed after the gray line, which still
                            // needs the old a1.
                            a1 = (byte)((a2 + a1 - (((a2 * a1) + 0xFF) >> 8)) & 0xFF);
                        }

                        lastPropStore[userDataSet + 2 * index] = a1g;
                        lastPropStore[userDataSet + 2 * index + 1] = a1;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form of the gray-with-alpha blend: gray is in the low byte of generatorID and
        /// alpha in the next byte, with variableLength as the mask and previousLog as its first
        /// index.
        /// </summary>
        internal override void FindCommand(byte[] lastPropStore, int userDataSet, int nextFilter, int generatorID, byte[] variableLength, int previousLog)
        {
            byte a1, a2, a1g;
            // Gray never changes and is read once; alpha is fetched again per pixel inside the
            // loop because masking scales it.
            byte a2g = (byte)(generatorID & 0xFF);

            for (int index = 0; index < nextFilter; index++)
            {
                if (variableLength[previousLog + index] != 0)
                {
                    a2 = (byte)((generatorID >> 8) & 0xFF);
                    // preprocessing for alpha
                    if (variableLength[previousLog + index] < 255)
                    {
                        a2 = (byte)(((a2 * variableLength[previousLog + index] + 0xFF) >> 8) & 0xFF);
                    }
                    if (a2 != 0)
                    {
                        byte cgray = (byte)(((a2g * a2) + 0xFF) >> 8);

                        a1g = lastPropStore[userDataSet + 2 * index];
                        a1 = lastPropStore[userDataSet + 2 * index + 1];
                        // The destination gray is premultiplied by its alpha, as in the array
                        // overload, so a zero alpha turns it into 0.
                        a1g = (byte)(((a1g * a1) + 0xFF) >> 8);
                        {
                            byte f2 = (byte)((255 - a2));
                            byte f1 = (byte)((255 - a1));

                            a1g = (byte)((((cgray * a1g) + (cgray * f1) + (a1g * f2)) + 0xFF) >> 8);
                            a1 = (byte)((a2 + a1 - (((a2 * a1) + 0xFF) >> 8)) & 0xFF);
                        }

                        lastPropStore[userDataSet + 2 * index] = a1g;
                        lastPropStore[userDataSet + 2 * index + 1] = a1;
                    }
                }
            }
        }

        #endregion
    }
}
