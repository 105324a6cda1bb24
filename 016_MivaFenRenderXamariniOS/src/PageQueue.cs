namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Blend routines for the normal blend mode, one overload pair per destination layout: packed
    /// 32-bit ints, 4-byte BGRA, 3-byte BGR, 1-byte grey, and 2-byte grey+alpha.
    /// </summary>
    internal class PageQueue : ConnectionTable
    {
        
        public PageQueue()
        {
        }
        
        #region QuoteProcess
        /// <summary>
        /// Blends count packed ARGB source pixels into packed ARGB destination pixels. Each pixel
        /// is weighted by its mask byte, and a pixel whose combined alpha is zero is left
        /// untouched.
        /// </summary>
        internal override void QuoteProcess(int[] destination, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Normal mode   
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels
            
            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                sa = (byte)(((source[sourceOffset + i] >> 24 & 0xff) * mask[maskOffset + i] + 255) >> 8);
                if (sa != 0)
                {
                    // If the source alpha is full, it replaces the
                    // destination pixel.
                    // This code is identical to below, but done for speed
                    if (sa == 255)
                    {
                        // At full combined alpha the source int is copied whole, alpha byte
                        // included. This gives the same result as the blend below without the
                        // floating-point work.
                        destination[destOffset + i] = source[sourceOffset + i];
                    }
                    // If the source alpha is not zero, a blend must take place combining
                    // the source and destination pixels
                    else
                    {
                        sr = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                        sg = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                        sb = (byte)((source[sourceOffset + i]) & 0xff);

                        da = (byte)((destination[destOffset + i] >> 24) & 0xff);
                        dr = (byte)((destination[destOffset + i] >> 16) & 0xff);
                        dg = (byte)((destination[destOffset + i] >> 8) & 0xff);
                        db = (byte)((destination[destOffset + i]) & 0xff);

                        normAlpha = (double)sa / 255.0;

                        // An opaque destination stays opaque, and its blend weight is simply
                        // sa/255. Only a translucent destination needs the union alpha and the
                        // reweighting.
                        if (da != 255)
                        {
                            tempAlpha = (double)da / 255.0;
                            // Union of coverages: da + sa - da*sa. For example da=0.5 and sa=0.5
                            // give 0.75.
                            tempAlpha = (tempAlpha + normAlpha) - tempAlpha * normAlpha;
                            da = (byte)(tempAlpha * 255.0);

                            // Reweights the source by its share of the new total coverage. When da
                            // is 0 the union equals sa, so normAlpha becomes 1 and the source
                            // colour replaces the destination colour outright.
                            normAlpha = normAlpha / tempAlpha;

                        }

                        invAlpha = 1.0 - normAlpha;

                        // Casting truncates toward zero rather than rounding. Results stay within
                        // 0..255 because the two weights sum to 1.
                        db = (byte)(db * invAlpha + sb * normAlpha);
                        dg = (byte)(dg * invAlpha + sg * normAlpha);
                        dr = (byte)(dr * invAlpha + sr * normAlpha);

                        // Repacks in A,R,G,B order from the high byte down. An alpha of 128 or
                        // more sets the sign bit of the int, which only affects how the value
                        // reads as a number.
                        destination[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the image overload, but with one packed ARGB colour for every pixel. The RGB
        /// channels are unpacked once outside the loop, and only alpha varies with the mask.
        /// </summary>
        internal override void QuoteProcess(int[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels

            // Get the source color channels
            sr = (byte)(color >> 16 & 0xff);
            sg = (byte)(color >> 8 & 0xff);
            sb = (byte)(color & 0xff);

            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                sa = (byte)((color >> 24 & 0xff) * mask[maskOffset + i] + 255 >> 8);
                if (sa != 0)
                {
                    // If the source alpha is full, it replaces the
                    // destination pixel.
                    if (sa == 255)
                    {
                        // At full combined alpha the colour int itself is stored, with its own
                        // alpha byte.
                        destination[destOffset + i] = color;
                    }
                    // If the source alpha is not zero, a blend must take place combining
                    // the source and destination pixels
                    else
                    {
                        da = (byte)((destination[destOffset + i] >> 24) & 0xff);
                        dr = (byte)((destination[destOffset + i] >> 16) & 0xff);
                        dg = (byte)((destination[destOffset + i] >> 8) & 0xff);
                        db = (byte)((destination[destOffset + i]) & 0xff);

                        normAlpha = (double)sa / 255.0;

                        if (da != 255)
                        {
                            tempAlpha = (double)da / 255.0;
                            tempAlpha = (tempAlpha + normAlpha) - tempAlpha * normAlpha;
                            da = (byte)(tempAlpha * 255.0);

                            normAlpha = normAlpha / tempAlpha;

                        }

                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sb * normAlpha);
                        dg = (byte)(dg * invAlpha + sg * normAlpha);
                        dr = (byte)(dr * invAlpha + sr * normAlpha);

                        destination[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer overload: both source and destination hold 4 bytes per pixel in B,G,R,A
        /// order, so pixel i starts at offset i*4.
        /// </summary>
        internal override void QuoteProcess(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels
            
            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source alpha with the mask alpha
                if (mask[maskOffset + i] != 0)
                {
                    // There is no full-alpha shortcut here, so every covered pixel goes through
                    // the floating-point blend.
                    sa = source[sourceOffset + i * 4 + 3];
                    if (sa != 0)
                    {
                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        sb = source[sourceOffset + i * 4];
                        sg = source[sourceOffset + i * 4 + 1];
                        sr = source[sourceOffset + i * 4 + 2];



                        db = destination[destOffset + i * 4];
                        dg = destination[destOffset + i * 4 + 1];
                        dr = destination[destOffset + i * 4 + 2];
                        da = destination[destOffset + i * 4 + 3];

                        // Combined weight is sa*mask/65025 in floating point, so it is exactly 1
                        // only when both sa and mask are 255.
                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                        if (da != 255)
                        {
                            tempAlpha = (double)da / 255.0;
                            tempAlpha = (tempAlpha + normAlpha) - tempAlpha * normAlpha;
                            da = (byte)(tempAlpha * 255.0);

                            normAlpha = normAlpha / tempAlpha;

                        }

                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sb * normAlpha);
                        dg = (byte)(dg * invAlpha + sg * normAlpha);
                        dr = (byte)(dr * invAlpha + sr * normAlpha);

                        destination[destOffset + i * 4] = db;
                        destination[destOffset + i * 4 + 1] = dg;
                        destination[destOffset + i * 4 + 2] = dr;
                        destination[destOffset + i * 4 + 3] = da;
                    }
                }

            }
        }

        /// <summary>
        /// Solid colour into a 4-byte-per-pixel destination. The byte from bits 16..23 goes to
        /// offset 0 of each pixel, and the low byte goes to offset 2.
        /// </summary>
        internal override void QuoteProcess(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Normal mode

            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels

            sb = (byte)(color >> 16 & 0xff);
            sg = (byte)(color >> 8 & 0xff);
            sr = (byte)(color & 0xff);

            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source alpha with the mask alpha
                if (mask[maskOffset + i] != 0)
                {
                    // The colour's own alpha is read inside the loop. A zero-alpha colour leaves
                    // every pixel untouched whatever the mask holds.
                    sa = (byte)((color >> 24) & 0xff);
                    if (sa != 0)
                    {
                        // Same (a*m+255)>>8 scaling as the int overloads. With a=255 and m=255 the
                        // result is 255 and the pixel is overwritten directly.
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        // If the source alpha is full, it replaces the
                        // destination pixel.
                        if (sa == 255)
                        {
                            destination[destOffset + i * 4] = sb;
                            destination[destOffset + i * 4 + 1] = sg;
                            destination[destOffset + i * 4 + 2] = sr;
                            // sa is 255 on this branch, so the stored pixel is always fully
                            // opaque.
                            destination[destOffset + i * 4 + 3] = sa;
                        }
                        else
                        {
                            // Otherwise a blend must take place combining
                            // the source and destination pixels

                            db = destination[destOffset + i * 4];
                            dg = destination[destOffset + i * 4 + 1];
                            dr = destination[destOffset + i * 4 + 2];
                            da = destination[destOffset + i * 4 + 3];

                            normAlpha = (double)sa / 255.0;

                            if (da != 255)
                            {
                                tempAlpha = (double)da / 255.0;
                                tempAlpha = (tempAlpha + normAlpha) - tempAlpha * normAlpha;
                                da = (byte)(tempAlpha * 255.0);

                                normAlpha = normAlpha / tempAlpha;

                            }

                            invAlpha = 1.0 - normAlpha;

                            db = (byte)(db * invAlpha + sb * normAlpha);
                            dg = (byte)(dg * invAlpha + sg * normAlpha);
                            dr = (byte)(dr * invAlpha + sr * normAlpha);

                            destination[destOffset + i * 4] = db;
                            destination[destOffset + i * 4 + 1] = dg;
                            destination[destOffset + i * 4 + 2] = dr;
                            destination[destOffset + i * 4 + 3] = da;


                        }
                    }
                }

            }
        }
        #endregion

        #region CheckTextFile
        /// <summary>
        /// Blends a 4-byte B,G,R,A source into a 3-byte-per-pixel destination with no alpha
        /// channel. The destination is treated as opaque, so no coverage union is computed and only
        /// colour changes.
        /// </summary>
        internal override void CheckTextFile(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels
            
            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                if (mask[maskOffset + i] != 0)
                {
                    sa = source[sourceOffset + i * 4 + 3];
                    if (sa != 0)
                    {
                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        sb = source[sourceOffset + i * 4];
                        sg = source[sourceOffset + i * 4 + 1];
                        sr = source[sourceOffset + i * 4 + 2];



                        // Destination pixel i starts at i*3 while source pixel i starts at i*4.
                        // Both strides must match the buffers the caller passes in.
                        db = destination[destOffset + i * 3];
                        dg = destination[destOffset + i * 3 + 1];
                        dr = destination[destOffset + i * 3 + 2];
                        

                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                      
                        // Without a destination alpha, the source weight is used directly: result
                        // = d*(1-w) + s*w.
                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sb * normAlpha);
                        dg = (byte)(dg * invAlpha + sg * normAlpha);
                        dr = (byte)(dr * invAlpha + sr * normAlpha);

                        destination[destOffset + i * 3] = db;
                        destination[destOffset + i * 3 + 1] = dg;
                        destination[destOffset + i * 3 + 2] = dr;

                    }
                }

            }
        }

        /// <summary>
        /// Solid colour into a 3-byte destination. The colour is unpacked once, so only the mask
        /// varies per pixel.
        /// </summary>
        internal override void CheckTextFile(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels

            sa = (byte)(color >> 24 & 0xff);
            sb = (byte)(color >> 16 & 0xff);
            sg = (byte)(color >> 8 & 0xff);
            sr = (byte)(color & 0xff);

            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                if (mask[maskOffset + i] != 0)
                {

                    // sa is constant across the loop, so a zero-alpha colour makes this a no-op
                    // over all count pixels.
                    if (sa != 0)
                    {

                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        db = destination[destOffset + i * 3];
                        dg = destination[destOffset + i * 3 + 1];
                        dr = destination[destOffset + i * 3 + 2];

                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sb * normAlpha);
                        dg = (byte)(dg * invAlpha + sg * normAlpha);
                        dr = (byte)(dr * invAlpha + sr * normAlpha);
                      
                        destination[destOffset + i * 3] = db;
                        destination[destOffset + i * 3 + 1] = dg;
                        destination[destOffset + i * 3 + 2] = dr;
                    }
                }

            }
        }
        #endregion

        #region FindAction

        /// <summary>
        /// Grey source with 2 bytes per pixel (value, then alpha) blended into a 1-byte grey
        /// destination. The destination is treated as opaque.
        /// </summary>
        internal override void FindAction(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels
          
            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                if (mask[maskOffset + i] != 0)
                {
                    // Source alpha is the second byte of each 2-byte source pixel.
                    sa = source[sourceOffset + i * 2 + 1];
                    if (sa != 0)
                    {
                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        sb = source[sourceOffset + i * 2];


                        db = destination[destOffset + i];


                        // Weight is sa*mask/65025. For example sa=255 and mask=128 give about
                        // 0.502.
                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sb * normAlpha);


                        destination[destOffset + i] = db;
                     


                    }
                }

            }
        }

        /// <summary>
        /// Solid grey into a 1-byte destination. Bits 8..15 of color hold alpha and the low byte
        /// holds the grey value; the grey value is kept in dr.
        /// </summary>
        internal override void FindAction(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa; // Source alpha channel
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels

            sa = (byte)(color >> 8 & 0xff);
            dr = (byte)(color & 0xff);

            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                if (mask[maskOffset + i] != 0)
                {

                    if (sa != 0)
                    {

                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                        invAlpha = 1.0 - normAlpha;

                        // Reads the single grey byte of the destination pixel.
                        db = (byte)(destination[destOffset + i]);

                        db = (byte)(db * invAlpha + dr * normAlpha);

                        destination[destOffset + i] = db;
                    }
                }

            }
        }
        #endregion

        #region IncreaseDatabase

        /// <summary>
        /// Grey+alpha source (2 bytes per pixel) into a grey+alpha destination (2 bytes per pixel).
        /// Both grey and alpha of the destination are updated.
        /// </summary>
        internal override void IncreaseDatabase(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr; // Source alpha, red
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels

            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                if (mask[maskOffset + i] != 0)
                {
                    sa = source[sourceOffset + i * 2 + 1];
                    if (sa != 0)
                    {
                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        sr = source[sourceOffset + i * 2];



                        // Destination pixel i is grey at 2*i and alpha at 2*i+1.
                        db = destination[destOffset + 2 * i];
                        da = destination[destOffset + 2 * i + 1];


                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                        // As in the colour overloads, only a translucent destination needs the
                        // coverage union and source reweighting.
                        if (da != 255)
                        {
                            tempAlpha = (double)da / 255.0;
                            tempAlpha = (tempAlpha + normAlpha) - tempAlpha * normAlpha;
                            da = (byte)(tempAlpha * 255.0);

                            normAlpha = normAlpha / tempAlpha;

                        }

                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sr * normAlpha);

                        destination[destOffset + 2 * i] = db;

                        // The new alpha is written after the grey value. It is the union coverage,
                        // or 255 unchanged for an opaque destination.
                        destination[destOffset + 2 * i + 1] = da;




                    }
                }

            }
        }

        /// <summary>
        /// Solid grey with alpha into a grey+alpha destination. Bits 8..15 of color hold alpha and
        /// the low byte holds grey.
        /// </summary>
        internal override void IncreaseDatabase(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Normal mode
            byte sa, sr; // Source alpha, red
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels

            sa = (byte)(color >> 8 & 0xff);
            sr = (byte)(color & 0xff);

            double normAlpha, invAlpha, tempAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the source with the mask alpha
                if (mask[maskOffset + i] != 0)
                {

                    if (sa != 0)
                    {

                        // If the source alpha is not zero, a blend must take place combining
                        // the source and destination pixels

                        db = destination[destOffset + 2 * i];
                        da = destination[destOffset + 2 * i + 1];

                        // Combined weight is colour alpha times mask byte over 65025.
                        normAlpha = (double)sa * mask[maskOffset + i] / 255.0 / 255.0;

                        if (da != 255)
                        {
                            tempAlpha = (double)da / 255.0;
                            tempAlpha = (tempAlpha + normAlpha) - tempAlpha * normAlpha;
                            da = (byte)(tempAlpha * 255.0);

                            // Reweighting by the union keeps a fully transparent destination from
                            // darkening the source. With da=0 the source grey is stored unchanged.
                            normAlpha = normAlpha / tempAlpha;
                        }

                        invAlpha = 1.0 - normAlpha;

                        db = (byte)(db * invAlpha + sr * normAlpha);

                        destination[destOffset + 2 * i] = db;
                        destination[destOffset + 2 * i + 1] = da;
                    }
                }

            }
        }
        #endregion

    }
}
