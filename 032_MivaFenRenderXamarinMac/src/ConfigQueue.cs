/*
 * Composites a run of pixels onto a destination buffer, with one overload for each pairing of
 * destination layout (packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB, or one byte per pixel) and
 * source (a per-pixel buffer or one packed color). Each method walks the given pixel count from
 * caller-supplied start offsets and reads one 8-bit coverage byte per pixel. It skips pixels whose
 * coverage is zero, and coverage below 255 scales every source channel, alpha included. Color
 * channels are then multiplied by their alpha and merged with the destination as s + d - s*d. Byte
 * products use (x*y + 255) >> 8, which approximates x*y/255.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Images;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Declares no fields of its own, so each override works only on the arrays and offsets passed
	/// to it.
	/// </summary>
	internal class ConfigQueue : ViewQueue
	{
		public ConfigQueue()
		{
		}

		/// <summary>
		/// Blends a per-pixel source of packed ARGB ints (windowHeader from colorEnabled) into
		/// firstTimer from versionMap, for outputToken pixels, using coverage from windowDisposed
		/// at lineLength. Each array must hold at least its offset plus outputToken entries, or
		/// indexing throws IndexOutOfRangeException. A zero or negative count leaves everything
		/// untouched.
		/// </summary>
		internal override void ViewWindow(int[] firstTimer,int versionMap,int outputToken,int[] windowHeader,int colorEnabled, byte[] windowDisposed, int lineLength)
		{
            

                for (int i = 0; i < outputToken; i++)
                {
                    // Zero coverage leaves the destination pixel exactly as it was, so a fully
                    // masked pixel costs only this read.
                    if (windowDisposed[lineLength + i] != 0)
                    {
                        // The packed layout is alpha in bits 24-31, then red and green, with blue
                        // in bits 0-7. The & 0xff also strips the sign bits that the arithmetic
                        // shift brings in when alpha is 128 or more.
                        byte sa = (byte)((windowHeader[colorEnabled + i] >> 24) & 0xff);
                        byte sr = (byte)((windowHeader[colorEnabled + i] >> 16) & 0xff);
                        byte sg = (byte)((windowHeader[colorEnabled + i] >> 8) & 0xff);
                        byte sb = (byte)((windowHeader[colorEnabled + i] ) & 0xff);

                        // Full coverage (255) skips scaling so that opaque pixels keep their exact
                        // values. Otherwise, for example, a channel of 200 at coverage 128 becomes
                        // (200*128 + 255) >> 8 = 100.
                        if (windowDisposed[lineLength + i] < 255)
                        {
                            sr = (byte)((sr * windowDisposed[lineLength + i] + 255) >> 8);
                            sg = (byte)((sg * windowDisposed[lineLength + i] + 255) >> 8);
                            sb = (byte)((sb * windowDisposed[lineLength + i] + 255) >> 8);
                            sa = (byte)((sa * windowDisposed[lineLength + i] + 255) >> 8);
                        }


                        // A source alpha of zero, whether from the pixel itself or after coverage
                        // scaling, would add nothing, so the destination is left as is.
                        if (sa != 0)
                        {
                            // Weights each source color by its alpha: red 200 at alpha 128 gives
                            // (200*128 + 255) >> 8 = 100, while at alpha 255 it stays 200 because
                            // (200*255 + 255) >> 8 = 200.
                            byte sr1 = (byte)((sr * sa + 255) >> 8);
                            byte sg1 = (byte)((sg * sa + 255) >> 8);
                            byte sb1 = (byte)((sb * sa + 255) >> 8);

                            // Unpacks the destination pixel with the same bit layout as the
                            // source.
                            byte da = (byte)((firstTimer[versionMap + i] >> 24) & 0xff);
                            byte dr = (byte)((firstTimer[versionMap + i] >> 16) & 0xff);
                            byte dg = (byte)((firstTimer[versionMap + i] >> 8) & 0xff);
                            byte db = (byte)((firstTimer[versionMap + i]) & 0xff);

                            // Weights the destination colors by the destination alpha in the same
                            // way as the source, so both sides enter the merge on equal terms.
                            byte dr1 = (byte)((dr * da + 255) >> 8);
                            byte dg1 = (byte)((dg * da + 255) >> 8);
                            byte db1 = (byte)((db * da + 255) >> 8);

                            // Each color merges as s + d - s*d: for example s = d = 128 gives 128
                            // + 128 - 64 = 192, s = 0 keeps d, and s = 255 gives 255 whatever d
                            // is.
                            dr = (byte)(sr1 + dr1 - ((sr1 * dr1 + 255) >> 8));
                            dg = (byte)(sg1 + dg1 - ((sg1 * dg1 + 255) >> 8));
                            db = (byte)(sb1 + db1 - ((sb1 * db1 + 255) >> 8));
                            // Alpha uses the same formula without any extra weighting: sa 128 over
                            // da 128 gives 192, and over da 255 gives 255.
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Repacks in the same bit layout. An alpha of 128 or more yields a
                            // negative int that still holds the intended bit pattern.
                            firstTimer[versionMap + i] =  (da << 24) + (dr << 16) + (dg << 8) + db;
                        }

                    }
                }



        }

        /// <summary>
        /// Uses the same blend with one packed ARGB color (windowHeader) for every pixel, with
        /// coverage read from colorEnabled at windowDisposed. The color is unpacked again for each
        /// pixel because coverage scaling overwrites the channel locals.
        /// </summary>
        internal override void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {

            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    byte sa = (byte)((windowHeader >> 24) & 0xff);
                    byte sr = (byte)((windowHeader >> 16) & 0xff);
                    byte sg = (byte)((windowHeader >> 8) & 0xff);
                    byte sb = (byte)((windowHeader ) & 0xff);

                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        sr = (byte)((sr * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sg = (byte)((sg * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sb = (byte)((sb * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sa = (byte)((sa * colorEnabled[windowDisposed + i] + 255) >> 8);
                    }


                    if (sa != 0)
                    {
                        byte sr1 = (byte)((sr * sa + 255) >> 8);
                        byte sg1 = (byte)((sg * sa + 255) >> 8);
                        byte sb1 = (byte)((sb * sa + 255) >> 8);

                        byte da = (byte)((firstTimer[versionMap + i] >> 24) & 0xff);
                        byte dr = (byte)((firstTimer[versionMap + i] >> 16) & 0xff);
                        byte dg = (byte)((firstTimer[versionMap + i] >> 8) & 0xff);
                        byte db = (byte)((firstTimer[versionMap + i]) & 0xff);

                        byte dr1 = (byte)((dr * da + 255) >> 8);
                        byte dg1 = (byte)((dg * da + 255) >> 8);
                        byte db1 = (byte)((db * da + 255) >> 8);

                        dr = (byte)(sr1 + dr1 - ((sr1 * dr1 + 255) >> 8));
                        dg = (byte)(sg1 + dg1 - ((sg1 * dg1 + 255) >> 8));
                        db = (byte)(sb1 + db1 - ((sb1 * db1 + 255) >> 8));
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        firstTimer[versionMap + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }

                }
            }



        }



        /// <summary>
        /// In the byte-buffer form, source and destination both store four bytes per pixel in R, G,
        /// B, A order, so pixel i starts at offset + (i &lt;&lt; 2). For example, i = 3 uses bytes
        /// offset + 12 through offset + 15, while coverage stays one byte per pixel.
        /// </summary>
        internal override void ViewWindow(byte[] firstTimer,int versionMap, int outputToken,byte[] windowHeader,int colorEnabled,byte[] windowDisposed, int lineLength)
		{
       
                for (int i = 0; i < outputToken; i++)
                {
                    if (windowDisposed[lineLength + i] != 0)
                    {
                        byte sr = windowHeader[colorEnabled + (i << 2) ];
                        byte sg = windowHeader[colorEnabled + (i << 2)  + 1];
                        byte sb = windowHeader[colorEnabled + (i << 2) + 2];
                        byte sa = windowHeader[colorEnabled + (i << 2) + 3];

                        if (windowDisposed[lineLength + i] < 255)
                        {
                            sr = (byte)((sr * windowDisposed[lineLength + i] + 255) >> 8);
                            sg = (byte)((sg * windowDisposed[lineLength + i] + 255) >> 8);
                            sb = (byte)((sb * windowDisposed[lineLength + i] + 255) >> 8);
                            sa = (byte)((sa * windowDisposed[lineLength + i] + 255) >> 8);
                        }


                        if (sa != 0)
                        {
                            byte sr1 = (byte)((sr * sa + 255) >> 8);
                            byte sg1 = (byte)((sg * sa + 255) >> 8);
                            byte sb1 = (byte)((sb * sa + 255) >> 8);

                            // Destination bytes are read in the same R, G, B, A order as the
                            // source bytes.
                            byte dr = firstTimer[versionMap + (i << 2) ];
                            byte dg = firstTimer[versionMap + (i << 2) + 1];
                            byte db = firstTimer[versionMap + (i << 2) + 2];
                            byte da = firstTimer[versionMap + (i << 2) + 3];

                            byte dr1 = (byte)((dr * da + 255) >> 8);
                            byte dg1 = (byte)((dg * da + 255) >> 8);
                            byte db1 = (byte)((db * da + 255) >> 8);

                            dr = (byte)(sr1 + dr1 - ((sr1 * dr1 + 255) >> 8));
                            dg = (byte)(sg1 + dg1 - ((sg1 * dg1 + 255) >> 8));
                            db = (byte)(sb1 + db1 - ((sb1 * db1 + 255) >> 8));
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Writes the four channels back in the order they were read, so the
                            // byte layout of the buffer is preserved.
                            firstTimer[versionMap + (i << 2) ] = dr;
                            firstTimer[versionMap + (i << 2) + 1] = dg;
                            firstTimer[versionMap + (i << 2) + 2] = db;
                            firstTimer[versionMap + (i << 2) + 3] = da;
                        }

                    }
                }
            

        }

        /// <summary>
        /// Unpacks one ARGB int color but writes into a 4-byte R, G, B, A destination, so the
        /// channel order differs between the color argument and the buffer.
        /// </summary>
        internal override void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {

                for (int i = 0; i < outputToken; i++)
                {
                    if (colorEnabled[windowDisposed + i] != 0)
                    {
                        // The shifts follow the int layout (alpha highest), not the byte order of
                        // firstTimer.
                        byte sa = (byte)((windowHeader >> 24) & 0xff);
                        byte sr = (byte)((windowHeader >> 16) & 0xff);
                        byte sg = (byte)((windowHeader >> 8) & 0xff);
                        byte sb = (byte)((windowHeader) & 0xff);

                        if (colorEnabled[windowDisposed + i] < 255)
                        {
                            sr = (byte)((sr * colorEnabled[windowDisposed + i] + 255) >> 8);
                            sg = (byte)((sg * colorEnabled[windowDisposed + i] + 255) >> 8);
                            sb = (byte)((sb * colorEnabled[windowDisposed + i] + 255) >> 8);
                            sa = (byte)((sa * colorEnabled[windowDisposed + i] + 255) >> 8);
                        }


                        if (sa != 0)
                        {
                            byte sr1 = (byte)((sr * sa + 255) >> 8);
                            byte sg1 = (byte)((sg * sa + 255) >> 8);
                            byte sb1 = (byte)((sb * sa + 255) >> 8);

                            byte dr = firstTimer[versionMap + (i << 2)];
                            byte dg = firstTimer[versionMap + (i << 2) + 1];
                            byte db = firstTimer[versionMap + (i << 2) + 2];
                            byte da = firstTimer[versionMap + (i << 2) + 3];

                            byte dr1 = (byte)((dr * da + 255) >> 8);
                            byte dg1 = (byte)((dg * da + 255) >> 8);
                            byte db1 = (byte)((db * da + 255) >> 8);

                            dr = (byte)(sr1 + dr1 - ((sr1 * dr1 + 255) >> 8));
                            dg = (byte)(sg1 + dg1 - ((sg1 * dg1 + 255) >> 8));
                            db = (byte)(sb1 + db1 - ((sb1 * db1 + 255) >> 8));
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            firstTimer[versionMap + (i << 2)] = dr;
                            firstTimer[versionMap + (i << 2) + 1] = dg;
                            firstTimer[versionMap + (i << 2) + 2] = db;
                            firstTimer[versionMap + (i << 2) + 3] = da;
                        }

                    }
                }


        }



        /// <summary>
        /// Blends a 4-byte RGBA source into a destination of three bytes per pixel with no alpha
        /// byte. Pixel i starts at versionMap + i*3; for example, i = 2 starts at versionMap + 6.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer,int versionMap,int outputToken,byte[] windowHeader,int colorEnabled,byte[] windowDisposed, int lineLength)
		{
            // The destination carries no alpha, so it is treated as opaque. With da = 255, the
            // weighting below returns each channel unchanged, since (d*255 + 255) >> 8 = d for
            // every byte d.
            byte da = 255;

                for (int i = 0; i < outputToken; i++)
                {
                    if (windowDisposed[lineLength + i] != 0)
                    {
                        byte sr = windowHeader[colorEnabled + (i << 2) ];
                        byte sg = windowHeader[colorEnabled + (i << 2) + 1];
                        byte sb = windowHeader[colorEnabled + (i << 2) + 2];
                        byte sa = windowHeader[colorEnabled + (i << 2) + 3];

                        if (windowDisposed[lineLength + i] < 255)
                        {
                            sr = (byte)((sr * windowDisposed[lineLength + i] + 255) >> 8);
                            sg = (byte)((sg * windowDisposed[lineLength + i] + 255) >> 8);
                            sb = (byte)((sb * windowDisposed[lineLength + i] + 255) >> 8);
                            sa = (byte)((sa * windowDisposed[lineLength + i] + 255) >> 8);
                        }


                        if (sa != 0)
                        {
                            byte sr1 = (byte)((sr * sa + 255) >> 8);
                            byte sg1 = (byte)((sg * sa + 255) >> 8);
                            byte sb1 = (byte)((sb * sa + 255) >> 8);

                            byte dr = firstTimer[versionMap + (i * 3)  ];
                            byte dg = firstTimer[versionMap + (i * 3) + 1];
                            byte db = firstTimer[versionMap + (i * 3) + 2];

                            byte dr1 = (byte)((dr * da + 255) >> 8);
                            byte dg1 = (byte)((dg * da + 255) >> 8);
                            byte db1 = (byte)((db * da + 255) >> 8);

                            // Only the three colors are merged and stored, and no alpha result is
                            // computed because the destination has nowhere to keep it.
                            dr = (byte)(sr1 + dr1 - ((sr1 * dr1 + 255) >> 8));
                            dg = (byte)(sg1 + dg1 - ((sg1 * dg1 + 255) >> 8));
                            db = (byte)(sb1 + db1 - ((sb1 * db1 + 255) >> 8));

                           

                            firstTimer[versionMap + (i * 3)  ] = dr;
                            firstTimer[versionMap + (i * 3) + 1] = dg;
                            firstTimer[versionMap + (i * 3) + 2] = db;
                        }

                    }
                }



      

        }


        /// <summary>
        /// Blends one packed ARGB color onto the 3-byte destination and otherwise follows the
        /// per-pixel overload above, including the fixed opaque destination alpha.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte da = 255;

            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    byte sa = (byte)((windowHeader >> 24) & 0xff);
                    byte sr = (byte)((windowHeader >> 16) & 0xff);
                    byte sg = (byte)((windowHeader >> 8) & 0xff);
                    byte sb = (byte)((windowHeader) & 0xff);

                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        sr = (byte)((sr * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sg = (byte)((sg * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sb = (byte)((sb * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sa = (byte)((sa * colorEnabled[windowDisposed + i] + 255) >> 8);
                    }


                    if (sa != 0)
                    {
                        byte sr1 = (byte)((sr * sa + 255) >> 8);
                        byte sg1 = (byte)((sg * sa + 255) >> 8);
                        byte sb1 = (byte)((sb * sa + 255) >> 8);

                        byte dr = firstTimer[versionMap + (i * 3)];
                        byte dg = firstTimer[versionMap + (i * 3) + 1];
                        byte db = firstTimer[versionMap + (i * 3) + 2];

                        byte dr1 = (byte)((dr * da + 255) >> 8);
                        byte dg1 = (byte)((dg * da + 255) >> 8);
                        byte db1 = (byte)((db * da + 255) >> 8);

                        dr = (byte)(sr1 + dr1 - ((sr1 * dr1 + 255) >> 8));
                        dg = (byte)(sg1 + dg1 - ((sg1 * dg1 + 255) >> 8));
                        db = (byte)(sb1 + db1 - ((sb1 * db1 + 255) >> 8));



                        firstTimer[versionMap + (i * 3)] = dr;
                        firstTimer[versionMap + (i * 3) + 1] = dg;
                        firstTimer[versionMap + (i * 3) + 2] = db;
                    }

                }
            }




        }

        /// <summary>
        /// Blends into a one-byte-per-pixel destination from a two-byte-per-pixel source. The byte
        /// at i*2 is the value and the byte at i*2 + 1 weights it, and coverage scales both.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            // Fixed at 255 so that the weighting of the destination byte below leaves it
            // unchanged.
            byte da = 255;

            for (int i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] != 0)
                {
                    byte sa = windowHeader[colorEnabled + (i * 2)];
                    byte sr = windowHeader[colorEnabled + (i * 2) + 1];

                    if (windowDisposed[lineLength + i] < 255)
                    {
                        sa = (byte)((sa * windowDisposed[lineLength + i] + 255) >> 8);
                        sr = (byte)((sr * windowDisposed[lineLength + i] + 255) >> 8);

                    }


                    // Here the second source byte decides whether the pixel is skipped; a zero
                    // weight leaves the destination byte as is.
                    if (sr != 0)
                    {
                        // Example: value 200 with weight 128 gives a = 100; over a destination of
                        // 50 the result is 100 + 50 - ((100*50 + 255) >> 8) = 100 + 50 - 20 = 130.
                        byte a = (byte)((sa * sr + 255) >> 8);
                        byte dr = firstTimer[versionMap + i ];
                        dr = (byte)((dr * da + 255) >> 8);

                        dr = (byte)(a + dr - ((a * dr + 255) >> 8));
                        firstTimer[versionMap + i] = dr;
                    }

                }
            }

        }

        /// <summary>
        /// In the single-color form, the low byte of windowHeader is the value and the next byte is
        /// the weight, matching the order of the two-byte source above. Bits 16-31 are ignored.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte da = 255;

            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    byte sa = (byte)((windowHeader) & 0xff);
                    byte sr = (byte)((windowHeader >> 8) & 0xff);

                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        sa = (byte)((sa * colorEnabled[windowDisposed + i] + 255) >> 8);
                        sr = (byte)((sr * colorEnabled[windowDisposed + i] + 255) >> 8);

                    }


                    if (sr != 0)
                    {
                        byte a = (byte)((sa * sr + 255) >> 8);
                        byte dr = firstTimer[versionMap + i];
                        dr = (byte)((dr * da + 255) >> 8);

                        dr = (byte)(a + dr - ((a * dr + 255) >> 8));
                        firstTimer[versionMap + i] = dr;
                    }

                }
            }

        }


    }
}
