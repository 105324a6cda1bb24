/*
 * Composites source pixels onto a destination buffer in place, under a per-pixel 8-bit mask. The
 * mask byte first scales every source channel. The source colour is then multiplied by its scaled
 * alpha and the destination colour by its own alpha, and the two are merged as s + d - s*d/255,
 * with alphas combined the same way. The methods differ only in memory layout: packed 32-bit ints,
 * 4-byte channel arrays, 3-byte destinations with no alpha, or a value-and-alpha source over a
 * 1-byte destination, each taking either per-pixel source data or one constant packed colour.
 * Every division by 255 is approximated as (x * y + 0xFF) >> 8.
 */
namespace SeldaZo
{
    /// <summary>
    /// Holds no fields. Every method works only on the arrays and offsets passed in, so calls need
    /// no particular order and share no state.
    /// </summary>
    internal class EmulatorFactory : ConfigLayout
    {
        #region Constructors ...

        public EmulatorFactory() { }

        #endregion

        // ******************************************************************
        internal override void ClonePlugin(int[] activeColor, int firstCancel, int logLength, int[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
                // Source pixel i is timerCount[wrapperInstance + i], mask i is
                // windowHeader[activeName + i], and destination i is activeColor[firstCancel + i].
                // Each range must hold logLength entries past its offset. Otherwise an
                // IndexOutOfRangeException stops the loop part way, and pixels before it are
                // already written.
                byte A, R, G, B;
                byte tempR, tempG, tempB;
                byte aSrc, rSrc, gSrc, bSrc;



            // A logLength of zero or less runs no iterations and leaves the destination untouched.
            for (int i = 0; i < logLength; i++)
            {
                // A zero mask byte skips the pixel entirely, so the destination keeps its exact
                // value.
                if (windowHeader[activeName + i] != 0)
                {
                    // The source is unpacked with alpha in the top byte, then red, then green,
                    // with blue in the low byte.
                    aSrc = (byte)((timerCount[wrapperInstance + i] >> 0x18) & 0xFF);
                    rSrc = (byte)((timerCount[wrapperInstance + i] >> 0x10) & 0xFF);
                    gSrc = (byte)((timerCount[wrapperInstance + i] >> 8) & 0xFF);
                    bSrc = (byte)((timerCount[wrapperInstance + i] >> 0) & 0xFF);                        
                    
                    // Scaling is skipped at 0xFF because (c * 255 + 255) >> 8 returns c for every
                    // byte c anyway. For example, red 200 under mask 128 gives (25600 + 255) >> 8
                    // = 100.
                    if (windowHeader[activeName + i] < 0xFF)
                    {                        
                        rSrc = (byte)  (((rSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        gSrc = (byte)  (((gSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        bSrc = (byte)  (((bSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        aSrc = (byte)  (((aSrc * windowHeader[activeName + i]) + 0xFF) >> 8);                        
                    }

                    // Because the +0xFF rounding makes any product of two nonzero bytes at least
                    // 1, aSrc is zero here only when the source alpha byte itself was zero.
                    if (aSrc != 0)
                    {                       
                        // The colour was already scaled by the mask, and aSrc was too, so the mask
                        // enters the colour twice. For example, red 200 with alpha 255 under mask
                        // 128 gives 100 and 128, then (100 * 128 + 255) >> 8 = 50.
                        tempR = (byte)(((rSrc * aSrc) + 0xFF) >> 8);
                        tempG = (byte)(((gSrc * aSrc) + 0xFF) >> 8);
                        tempB = (byte) (((bSrc * aSrc) + 0xFF) >> 8);
                     
                        // The destination's top byte goes into the variable named B and its low
                        // byte into A. B plays the alpha role below, and R, G and A are the colour
                        // bytes at the same bit positions the source used for red, green and blue.
                        B = (byte)((activeColor[firstCancel + i] >> 0x18) & 0xFF);
                        R = (byte)((activeColor[firstCancel + i] >> 0x10) & 0xFF);
                        G = (byte)((activeColor[firstCancel + i] >> 8) & 0xFF);
                        A = (byte)((activeColor[firstCancel + i] >> 0) & 0xFF);

                        // Premultiplies the destination colour bytes by the destination's top-byte
                        // alpha, matching what was done to the source.
                        byte temp1 = (byte)(((R * B) + 0xFF) >> 8);
                        byte temp2 = (byte)(((G * B) + 0xFF) >> 8);
                        byte temp3 = (byte)(((A * B) + 0xFF) >> 8);
                        // Screen merge of premultiplied values: s + d - s*d/255. For example,
                        // tempR 100 and temp1 200 give (20000 + 255) >> 8 = 79, so 100 + 121 =
                        // 221. If either side is 255, the result is 255.
                        R = (byte)(tempR + (temp1 - ((tempR * temp1 + 0xFF) >> 8)));
                        G = (byte)(tempG + (temp2 - ((tempG * temp2 + 0xFF) >> 8)));
                        A = (byte)(tempB + (temp3 - ((tempB * temp3 + 0xFF) >> 8)));
                        // Alpha union: a + b - a*b/255. For example, 128 over 128 gives (16384 +
                        // 255) >> 8 = 64, so the result is 192.
                        B = (byte)(aSrc + (B - ((aSrc * B + 0xFF) >> 8)));
                        // Repacks into the same bit positions it read from, so the top byte stays
                        // the alpha. The stored colours stay premultiplied and are not divided by
                        // the new alpha. A top byte of 128 or more sets the int's sign bit, and
                        // only the bit pattern matters.
                        activeColor[firstCancel + i] = ((B) << 0x18) + ((R) << 0x10) + ((G) << 8) + ((A) << 0);
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void ClonePlugin(int[] activeColor, int firstCancel, int logLength, int timerCount,
            byte[] wrapperInstance, int windowHeader)
        {
                // Same blend as the per-pixel packed overload, but one packed colour in timerCount
                // is used for every pixel. The mask is read from wrapperInstance starting at
                // windowHeader.
                byte A, R, G, B;
                byte tempR, tempG, tempB;
                byte aSrc, rSrc, gSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (wrapperInstance[windowHeader + i] != 0)
                {
                    // The constant colour is unpacked again on each pixel because the mask scaling
                    // below overwrites these locals.
                    aSrc = (byte)((timerCount >> 0x18) & 0xFF);
                    rSrc = (byte)((timerCount >> 0x10) & 0xFF);
                    gSrc = (byte)((timerCount >> 8) & 0xFF);
                    bSrc = (byte)((timerCount >> 0) & 0xFF);

                    // A partial mask scales all four channels. At 0xFF, the unscaled constant is
                    // used directly.
                    if (wrapperInstance[windowHeader + i] < 0xFF)
                    {
                        rSrc = (byte)(((rSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        gSrc = (byte)(((gSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        bSrc = (byte)(((bSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                    }

                    if (aSrc != 0)
                    {
                        tempR = (byte)(((rSrc * aSrc) + 0xFF) >> 8);
                        tempG = (byte)(((gSrc * aSrc) + 0xFF) >> 8);
                        tempB = (byte)(((bSrc * aSrc) + 0xFF) >> 8);

                        // The destination is read with the same layout as the per-pixel packed
                        // overload: top byte as alpha, lower three bytes as colour.
                        B = (byte)((activeColor[firstCancel + i] >> 0x18) & 0xFF);
                        R = (byte)((activeColor[firstCancel + i] >> 0x10) & 0xFF);
                        G = (byte)((activeColor[firstCancel + i] >> 8) & 0xFF);
                        A = (byte)((activeColor[firstCancel + i] >> 0) & 0xFF);

                        byte temp1 = (byte)(((R * B) + 0xFF) >> 8);
                        byte temp2 = (byte)(((G * B) + 0xFF) >> 8);
                        byte temp3 = (byte)(((A * B) + 0xFF) >> 8);
                        R = (byte)(tempR + (temp1 - ((tempR * temp1 + 0xFF) >> 8)));
                        G = (byte)(tempG + (temp2 - ((tempG * temp2 + 0xFF) >> 8)));
                        A = (byte)(tempB + (temp3 - ((tempB * temp3 + 0xFF) >> 8)));
                        B = (byte)(aSrc + (B - ((aSrc * B + 0xFF) >> 8)));
                        // Written back in the same bit positions, keeping the packed layout for
                        // later calls.
                        activeColor[firstCancel + i] = ((B) << 0x18) + ((R) << 0x10) + ((G) << 8) + ((A) << 0);
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void ClonePlugin(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
                // Works on byte arrays with 4 bytes per pixel in R, G, B, A order. Source pixel i
                // starts at wrapperInstance + 4i and destination pixel i at firstCancel + 4i,
                // while the mask stays one byte per pixel at activeName + i. For example, pixel 3
                // uses bytes 12 to 15 past each offset.
                byte A, R, G, B;
                byte tempR, tempG, tempB;
                byte aSrc, rSrc, gSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (windowHeader[activeName + i] != 0)
                {
                    // i << 2 is i * 4, the start of pixel i's four bytes.
                    rSrc = (byte) ((timerCount[wrapperInstance + (i << 2)]    ));
                    gSrc = (byte) ((timerCount[wrapperInstance + (i << 2) + 1]));
                    bSrc = (byte) ((timerCount[wrapperInstance + (i << 2) + 2]));
                    aSrc = (byte) ((timerCount[wrapperInstance + (i << 2) + 3]));
                                       
                    if (windowHeader[activeName + i] < 0xFF)
                    {
                        rSrc = (byte)(((rSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        gSrc = (byte)(((gSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        bSrc = (byte)(((bSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                    }
                 
                    // As with the packed forms, the pixel is skipped only when its source alpha
                    // byte is zero.
                    if (aSrc != 0)
                    {
                        tempR = (byte)(((rSrc * aSrc) + 0xFF) >> 8);
                        tempG = (byte)(((gSrc * aSrc) + 0xFF) >> 8);
                        tempB = (byte) (((bSrc * aSrc) + 0xFF) >> 8);

                        // Destination byte 3 is its alpha and premultiplies the three colour bytes
                        // below.
                        R = (activeColor[firstCancel + (i << 2)]);
                        G = (activeColor[firstCancel + (i << 2) + 1]);
                        B = (activeColor[firstCancel + (i << 2) + 2]);
                        A = (activeColor[firstCancel + (i << 2) + 3]);


                        byte temp1 = (byte)(((R * A) + 0xFF) >> 8);
                        byte temp2 = (byte)(((G * A) + 0xFF) >> 8);
                        byte temp3 = (byte)(((B * A) + 0xFF) >> 8);

                        // Screen merge of the premultiplied source and destination colours.
                        R = (byte)(tempR + (temp1 - ((tempR * temp1 + 0xFF) >> 8)));
                        G = (byte)(tempG + (temp2 - ((tempG * temp2 + 0xFF) >> 8)));
                        B = (byte)(tempB + (temp3 - ((tempB * temp3 + 0xFF) >> 8)));
                        // Alpha union, written to byte 3 so the next call sees the combined
                        // coverage.
                        A = (byte)(aSrc + (A - ((aSrc * A + 0xFF) >> 8)));

                        // The bytes go back in the same R, G, B, A order they were read.
                        activeColor[firstCancel + (i << 2)] = R;
                        activeColor[firstCancel + (i << 2) + 1] = G;
                        activeColor[firstCancel + (i << 2) + 2] = B;
                        activeColor[firstCancel + (i << 2) + 3] = A;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void ClonePlugin(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
                // Blends one packed colour into a 4-byte R, G, B, A destination. The packed top
                // byte becomes the source alpha, and the three lower bytes map to destination
                // bytes 0, 1 and 2.
                byte A, R, G, B;
                byte tempR, tempG, tempB;
                byte aSrc, rSrc, gSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (wrapperInstance[windowHeader + i] != 0)
                {
                    // Unpacked again per pixel because the masked values below replace these
                    // locals.
                    aSrc = (byte)((timerCount >> 0x18) & 0xFF);
                    rSrc = (byte)((timerCount >> 0x10) & 0xFF);
                    gSrc = (byte)((timerCount >> 8) & 0xFF);
                    bSrc = (byte)((timerCount >> 0) & 0xFF);

                    if (wrapperInstance[windowHeader + i] < 0xFF)
                    {
                        rSrc = (byte)(((rSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        gSrc = (byte)(((gSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        bSrc = (byte)(((bSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                    }

                    if (aSrc != 0)
                    {
                        tempR = (byte)(((rSrc * aSrc) + 0xFF) >> 8);
                        tempG = (byte)(((gSrc * aSrc) + 0xFF) >> 8);
                        tempB = (byte)(((bSrc * aSrc) + 0xFF) >> 8);

                        // Destination layout matches the byte-array overload, with alpha at byte
                        // 3.
                        R = (activeColor[firstCancel + (i << 2)]);
                        G = (activeColor[firstCancel + (i << 2) + 1]);
                        B = (activeColor[firstCancel + (i << 2) + 2]);
                        A = (activeColor[firstCancel + (i << 2) + 3]);

                        byte temp1 = (byte)(((R * A) + 0xFF) >> 8);
                        byte temp2 = (byte)(((G * A) + 0xFF) >> 8);
                        byte temp3 = (byte)(((B * A) + 0xFF) >> 8);

                        R = (byte)(tempR + (temp1 - ((tempR * temp1 + 0xFF) >> 8)));
                        G = (byte)(tempG + (temp2 - ((tempG * temp2 + 0xFF) >> 8)));
                        B = (byte)(tempB + (temp3 - ((tempB * temp3 + 0xFF) >> 8)));
                        // Alpha union stored at byte 3.
                        A = (byte)(aSrc + (A - ((aSrc * A + 0xFF) >> 8)));

                        activeColor[firstCancel + (i << 2)] = R;
                        activeColor[firstCancel + (i << 2) + 1] = G;
                        activeColor[firstCancel + (i << 2) + 2] = B;
                        activeColor[firstCancel + (i << 2) + 3] = A;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void FreeBuilder(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
                // The destination has 3 bytes per pixel and no alpha. A is fixed at 0xFF, so the
                // destination is treated as fully opaque and no alpha is written.
                const byte A = 0xFF;
                byte R, G, B;
                byte tempR, tempG, tempB;
                byte aSrc, rSrc, gSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (windowHeader[activeName + i] != 0)
                {
                    // The source uses a stride of 4 while the destination uses a stride of 3. The
                    // two indexes advance at different rates, so pixel i of each buffer must line
                    // up.
                    rSrc = (byte)((timerCount[wrapperInstance + (i << 2)]));
                    gSrc = (byte)((timerCount[wrapperInstance + (i << 2) + 1]));
                    bSrc = (byte)((timerCount[wrapperInstance + (i << 2) + 2]));
                    aSrc = (byte)((timerCount[wrapperInstance + (i << 2) + 3]));
                    
                    if (windowHeader[activeName + i] < 0xFF)
                    {                        
                        rSrc = (byte)(((rSrc * windowHeader[activeName + i]) + 0xFF) >> 8);   
                        gSrc = (byte)(((gSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        bSrc = (byte)(((bSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                    }

                    if (aSrc != 0)
                    {                      
                        tempR = (byte)(((rSrc * aSrc) + 0xFF) >> 8);
                        tempG = (byte)(((gSrc * aSrc) + 0xFF) >> 8);
                        tempB = (byte)(((bSrc * aSrc) + 0xFF) >> 8);

                        // i * 3 gives the start of pixel i in the destination.
                        R = (activeColor[firstCancel + (i * 3)]);
                        G = (activeColor[firstCancel + (i * 3) + 1]);
                        B = (activeColor[firstCancel + (i * 3) + 2]);

                        // With A at 255, (R * 255 + 255) >> 8 equals R for every byte R, because
                        // 255(R + 1)/256 floors to R. These temps therefore just copy the
                        // destination colours.
                        byte temp1 = (byte)(((R * A) + 0xFF) >> 8);
                        byte temp2 = (byte)(((G * A) + 0xFF) >> 8);
                        byte temp3 = (byte)(((B * A) + 0xFF) >> 8);

                        // Screen merge of the premultiplied source with the opaque destination.
                        // The resulting alpha would always be 255, so none is computed.
                        R = (byte)(tempR + (temp1 - ((tempR * temp1 + 0xFF) >> 8)));
                        G = (byte)(tempG + (temp2 - ((tempG * temp2 + 0xFF) >> 8)));
                        B = (byte)(tempB + (temp3 - ((tempB * temp3 + 0xFF) >> 8)));

                        activeColor[firstCancel + (i * 3)] = R;
                        activeColor[firstCancel + (i * 3) + 1] = G;
                        activeColor[firstCancel + (i * 3) + 2] = B;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void FreeBuilder(byte[] activeColor, int firstCancel, int logLength, int timerCount,
            byte[] wrapperInstance, int windowHeader)
        {
                // Blends one packed colour, alpha in the top byte, into a 3-byte destination with
                // no alpha.
                const byte A = 0xFF;
                byte R, G, B;
                byte tempR, tempG, tempB;
                byte aSrc, rSrc, gSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (wrapperInstance[windowHeader + i] != 0)
                {
                    // Unpacked again per pixel because the masked values below overwrite these
                    // locals.
                    aSrc = (byte)((timerCount >> 0x18) & 0xFF);
                    rSrc = (byte)((timerCount >> 0x10) & 0xFF);
                    gSrc = (byte)((timerCount >> 8) & 0xFF);
                    bSrc = (byte)((timerCount >> 0) & 0xFF);

                    if (wrapperInstance[windowHeader + i] < 0xFF)
                    {                       
                        rSrc = (byte)(((rSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        gSrc = (byte)(((gSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        bSrc = (byte)(((bSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                    }

                    if (aSrc != 0)
                    {                      
                        tempR = (byte)(((rSrc * aSrc) + 0xFF) >> 8);
                        tempG = (byte)(((gSrc * aSrc) + 0xFF) >> 8);
                        tempB = (byte)(((bSrc * aSrc) + 0xFF) >> 8);

                        // Same 3-byte destination stride and opaque handling as the per-pixel
                        // overload.
                        R = (activeColor[firstCancel + (i * 3)]);
                        G = (activeColor[firstCancel + (i * 3) + 1]);
                        B = (activeColor[firstCancel + (i * 3) + 2]);

                        byte temp1 = (byte)(((R * A) + 0xFF) >> 8);
                        byte temp2 = (byte)(((G * A) + 0xFF) >> 8);
                        byte temp3 = (byte)(((B * A) + 0xFF) >> 8);

                        // Screen merge. Only the three colour bytes are stored.
                        R = (byte)(tempR + (temp1 - ((tempR * temp1 + 0xFF) >> 8)));
                        G = (byte)(tempG + (temp2 - ((tempG * temp2 + 0xFF) >> 8)));
                        B = (byte)(tempB + (temp3 - ((tempB * temp3 + 0xFF) >> 8)));

                        activeColor[firstCancel + (i * 3)] = R;
                        activeColor[firstCancel + (i * 3) + 1] = G;
                        activeColor[firstCancel + (i * 3) + 2] = B;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void RemoveMethod(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
                // A single-channel variant. The destination holds 1 byte per pixel, and the source
                // holds 2 bytes per pixel: a value, then its alpha. The destination is treated as
                // opaque, so only the value byte is updated.
                const byte A = 0xFF;
                byte B;
                byte tempB;
                byte aSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (windowHeader[activeName + i] != 0)
                {
                    // i << 1 is i * 2: the value at even offsets and the alpha right after it.
                    bSrc = (byte)((timerCount[wrapperInstance + (i << 1)]));
                    aSrc = (byte)((timerCount[wrapperInstance + (i << 1) + 1]));

                    if (windowHeader[activeName + i] < 0xFF)
                    {
                        bSrc = (byte)(((bSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * windowHeader[activeName + i]) + 0xFF) >> 8);
                    }

                    // Skipped only when the source alpha byte is zero, as in the colour forms.
                    if (aSrc != 0)
                    {
                        tempB =(byte) (((bSrc * aSrc) + 0xFF) >> 8);
                        // The destination advances one byte per pixel, the same stride as the
                        // mask.
                        B = (activeColor[firstCancel + (i)]);
                        // A at 255 makes temp2 equal to B, as in the 3-byte form.
                        byte temp2 = (byte)(((B * A) + 0xFF) >> 8);

                        // Screen merge on the single channel. For example, tempB 100 over B 200
                        // gives 221.
                        B = (byte)(tempB + (temp2 - ((tempB * temp2 + 0xFF) >> 8)));
                        activeColor[firstCancel + (i)] = B;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        internal override void RemoveMethod(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
                // Takes a constant packed source in which bits 8 to 15 are alpha and bits 0 to 7
                // are the value. The upper 16 bits are ignored.
                const byte A = 0xFF;
                byte B;
                byte tempB;
                byte aSrc, bSrc;

            for (int i = 0; i < logLength; i++)
            {
                if (wrapperInstance[windowHeader + i] != 0)
                {
                    // Re-read per pixel because the masked values below replace both locals.
                    aSrc = (byte)((timerCount >> 8) & 0xFF);
                    bSrc = (byte)((timerCount >> 0) & 0xFF);

                    if (wrapperInstance[windowHeader + i] < 0xFF)
                    {
                        // A partial mask scales both the value and the alpha.
                        bSrc = (byte)(((bSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                        aSrc = (byte)(((aSrc * wrapperInstance[windowHeader + i]) + 0xFF) >> 8);
                    }

                    if (aSrc != 0)
                    {
                        tempB = (byte)(((bSrc * aSrc) + 0xFF) >> 8);
                        B = (activeColor[firstCancel + (i)]);
                        byte temp2 = (byte)(((B * A) + 0xFF) >> 8);

                        // Only the single destination byte is written. No alpha is stored.
                        B = (byte)(tempB + (temp2 - ((tempB * temp2 + 0xFF) >> 8)));
                        activeColor[firstCancel + (i)] = B;
                    }
                }
            }
        }
    }
}
